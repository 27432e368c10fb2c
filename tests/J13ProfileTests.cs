/*
 * Checks another player's profile and then one's own profile editing, end to end through the
 * client and the server's data. The other player's record is first filled in on the server through
 * Social.Edit and then opened from the all-players list. The card, statistics, bio, challenge and
 * chat buttons are checked from there. Then the edit form is filled in and saved, and the stored
 * record is read back.
 */
using System;
using System.Linq;
using Host;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J13: another player's profile (card, statistics, bio, friend sign, challenge, chat); one's own edited and saved.</summary>
    public class J13ProfileTests
    {
        [Fact]
        public void ViewOtherThenEditOwn()
        {
            Start();
            Social.Register(1, "p");
            GeneralWindowController general = Player("pam");
            string born = DateTime.Today.AddYears(-30).ToString("yyyy-MM-dd");
            // The profile shows wins, losses and draws as the first, second and third figures.
            // Country 4 must show as "id.country.fr", and a birthday exactly 30 years back must
            // give age 30.
            Social.Edit(u => u.Username == "p0", (u, i) => (u.Wins, u.Loses, u.Draws, u.About, u.CountryId, u.Birthday) = (5, 2, 1, "hi", 4, born));
            general.SetContent(ICAllPlayers);
            // The list must hold both p0 and the logged-in pam before a row is picked.
            Until(() => Inspector.Find<ProAllPlayersListView>().GetComponentsInChildren<ProUserItemModel>().Length == 2);
            Inspector.Find<ProAllPlayersListView>().GetComponentsInChildren<ProUserItemModel>().First(r => r.textUsername.text == "p0").OnClickItemInContent(ICAllPlayers);
            ProProfileView profile = general.GetContent(ICEnemyProfile).GetComponent<ContentEnemyProfile>().profileView;
            Until(() => profile.playerCard.textUsername.text == "p0");
            GamesStatisticView stats = profile.playerCard.gameStatisticView;
            Assert.Equal(new[] { "5", "2", "1" }, new[] { stats.textFirst.text, stats.textSecond.text, stats.textThird.text });
            Assert.Equal(UIStr.CountryAndAge("id.country.fr", 30), profile.playerCard.textCountryAge.text);
            // "+" is the friend sign shown for a player who is not yet a friend.
            Assert.Equal(("hi", born, "+"), (profile.bioInfoCard.textAbout.text, profile.bioInfoCard.textBirthDate.text, profile.textAppendSign.text));
            profile.OnClickAttack();
            Assert.True(Open(IWNewGame));
            CloseTop();
            profile.OnClickChat();
            Assert.True(Open(IWChat));
            CloseTop();

            general.SetContent(ICEditProfile);
            ContentEditProfile edit = general.GetContent(ICEditProfile).GetComponent<ContentEditProfile>();
            Until(() => edit.textEmail.text == "pam@example.org");
            edit.inputName.text = "Pam";
            // Worked date: InitDate opens March 1991, ChangeMonth(-1) steps back to February, and
            // clicking the "14" day button then ChangeBirthDate gives 1991-02-14.
            edit.calendarView.InitDate(1991, 3, 1);
            edit.calendarView.ChangeMonth(-1);
            edit.calendarView.ClickOnDay(edit.calendarView.gameObjectDays.GetComponentsInChildren<UnityEngine.UI.Button>().First(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == "14"));
            edit.ChangeBirthDate();
            Assert.Equal("1991-02-14", edit.textDateOfBirth.text);
            // Sex option 1 is expected to be stored as Male = 0, and the Ukraine option as country
            // id 5.
            edit.dropdownSex.value = 1;
            edit.dropdownCountry.value = edit.dropdownCountry.options.FindIndex(o => o.text == Tr("id.country.ua"));
            edit.SaveProfile();
            Until(() => Flashed(Tr(R_SAVED)));
            // The saved values are read straight from the server's record, not from the form.
            Social.Edit(u => u.Username == "pam", (u, i) => Assert.Equal(("Pam", "1991-02-14", 0, 5), (u.Name, u.Birthday, u.Male, u.CountryId)));
        }
    }
}
