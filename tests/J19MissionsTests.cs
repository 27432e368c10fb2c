/*
 * Checks the missions window. The player starts with three unread missions, and progress for two
 * of them is set on the server. Opening the window clears the counter. The test then checks
 * counters, rewards and progress bars, and finds that each row's countdown ticks with one timer
 * per row.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J19: missions with progress, reward and countdown; opening them clears the unread missions counter.</summary>
    public class J19MissionsTests
    {
        [Fact]
        public void ProgressRewardCountdown()
        {
            Start();
            GeneralWindowController general = Player("milo");
            Assert.Equal("3", general.unreadMissionCounter.textTarget.text);
            // Missions 1 and 2 get progress 2, giving 2/3 and 2/2, while the third stays at 0/10.
            Social.Edit(u => u.Username == "milo", (u, i) => u.Missions[1] = u.Missions[2] = 2);
            Hlp.Scene.OpenWindow(IWAchieves);
            // The counter hides as soon as the window opens, before the list loads.
            Assert.False(general.unreadMissionCounter.gameObject.activeSelf);
            UniversalListView list = Window<AchievesWindowController>(IWAchieves).missionsListView;
            Until(() => list.GetComponentsInChildren<ProAchieveModel>().Length == 3);
            ProAchieveModel[] rows = list.GetComponentsInChildren<ProAchieveModel>();
            Assert.Equal(new[] { "2/3", "2/2", "0/10" }, rows.Select(r => r.textCounter.text));
            Assert.Equal((Tr("id.str.mission.play"), "100", true), (rows[0].textTitle.text, rows[0].textAwardValue.text, rows[0].boxAwardIcon.activeSelf));
            Assert.Equal(("50 XP", true), (rows[2].textAwardString.text, rows[2].boxAwardString.activeSelf));
            // The fill is progress over target: 2/3, 2/2 = 1, 0/10 = 0.
            Assert.Equal((2f / 3, 1f, 0f), (rows[0].progress.imgEnabled.fillAmount, rows[1].progress.imgEnabled.fillAmount, rows[2].progress.imgEnabled.fillAmount));
            rows[2].Populate(JObject.FromObject(new { id = 3, user_count = 0, mission_count = 0, name = "x", time_left = 1000, bonus_type = 5, bonus_amount = 1, image = "" }));
            Frames(1);
            // Populating a row again must leave exactly one timer on its date text.
            Assert.Single(rows[2].textDate.GetComponents<MissionSecondsTimer>());
            Frames(2);
            string left = rows[0].textDate.text;
            // Only the part of the time-left template before its first placeholder is compared.
            Assert.StartsWith(Tr(R_TIME_LEFT).Split('{')[0], left);
            Frames(40);
            // After 40 more frames the countdown text must have changed.
            Assert.NotEqual(left, rows[0].textDate.text);
        }
    }
}
