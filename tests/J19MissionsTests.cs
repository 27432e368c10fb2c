using System.Linq;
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
            Social.Edit(u => u.Username == "milo", (u, i) => u.Missions[1] = u.Missions[2] = 2);
            Hlp.Scene.OpenWindow(IWAchieves);
            Assert.False(general.unreadMissionCounter.gameObject.activeSelf);
            UniversalListView list = Window<AchievesWindowController>(IWAchieves).missionsListView;
            Until(() => list.GetComponentsInChildren<ProAchieveModel>().Length == 3);
            ProAchieveModel[] rows = list.GetComponentsInChildren<ProAchieveModel>();
            Assert.Equal(new[] { "2/3", "2/2", "0/10" }, rows.Select(r => r.textCounter.text));
            Assert.Equal((Tr("id.str.mission.play"), "100", true), (rows[0].textTitle.text, rows[0].textAwardValue.text, rows[0].boxAwardIcon.activeSelf));
            Assert.Equal(("50 XP", true), (rows[2].textAwardString.text, rows[2].boxAwardString.activeSelf));
            Frames(2);
            string left = rows[0].textDate.text;
            Assert.StartsWith(Tr(R_TIME_LEFT).Split('{')[0], left);
            Frames(40);
            Assert.NotEqual(left, rows[0].textDate.text);
        }
    }
}
