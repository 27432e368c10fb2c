/*
 * Checks that the questionnaire window fills the player's own card, statistics and bio from the
 * record edited on the server.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J20: the questionnaire window shows the player's own card, statistics and bio.</summary>
    public class J20ChecklistTests
    {
        [Fact]
        public void ShowsOwnProfileForm()
        {
            Start();
            Player("quin");
            Social.Edit(u => u.Username == "quin", (u, i) => { u.Wins = 4; u.Name = "Quinn"; u.About = "likes chess"; u.Male = 0; });
            Hlp.Scene.OpenWindow(IWChecklist);
            ProProfileView form = Window<ChecklistWindowController>(IWChecklist).profileView;
            Until(() => form.playerCard.textUsername.text == "quin");
            Assert.Equal("4", form.playerCard.gameStatisticView.textFirst.text);
            // The email comes from the Player("quin") setup.
            Assert.Equal(("Quinn", "likes chess", UIStr.Sex(0), "quin@example.org"),
                (form.bioInfoCard.textFirstname.text, form.bioInfoCard.textAbout.text, form.bioInfoCard.textSex.text, form.bioInfoCard.textEmail.text));
        }
    }
}
