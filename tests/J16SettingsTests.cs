/*
 * Checks that settings are set in the settings window, sent to the server, saved to PlayerPrefs,
 * and restored at the next login. After a fresh Start and login the session must hold the server's
 * values. After Quit and Reset the prefs must still hold them, as read back from disk.
 */
using SeldaLor;
using UnityEngine;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J16: settings are kept on the device (saved on quit), sent to the server and read back at the next login.</summary>
    public class J16SettingsTests
    {
        [Fact]
        public void SettingsKeptSentAndReadBack()
        {
            Start();
            Player("sam").OpenWindow(IWSettings);
            Until(() => Open(IWSettings));
            SettingsWindowController settings = Window<SettingsWindowController>(IWSettings);
            SessionManager session = Hlp.Session;
            // The toggles open in the state held by the session.
            Assert.Equal(session.IsOptSoundEnabled(), settings.toggleSound.isOn);
            Assert.Equal(session.IsOptClickEnabled(), settings.toggleMoveClick.isOn);

            // Setting isOn alone is not enough; each handler must be called for the option to be
            // sent and stored.
            settings.toggleSound.isOn = true;
            settings.OnToggleSound();
            settings.togglePromotion.isOn = true;
            settings.OnTogglePromotion();
            settings.toggleMoveDragAndDrop.isOn = false;
            settings.OnToggleMoveDragAndDrop();
            settings.ShowBoards();
            Assert.True(settings.toggleColors[0].isOn);
            settings.toggleColors[2].isOn = true;
            // The board colour toggles act as a group: turning on the third turns off the first.
            Assert.False(settings.toggleColors[0].isOn);
            settings.OnColorToggle();
            settings.ShowFigures();
            settings.toggleFigures[1].isOn = true;
            settings.OnFigureToggle();
            settings.ShowMain();
            Assert.True(settings.mainPopup.activeSelf && !settings.boardsPopup.activeSelf);

            int id = session.GetId();
            // theme_figure is the last option sent, so waiting for it lets the earlier ones be
            // checked at once.
            Until(() => Backend.Option(id, "theme_figure") == "1");
            Assert.Equal("1", Backend.Option(id, "sound"));
            Assert.Equal("1", Backend.Option(id, "promotion_to_queen"));
            Assert.Equal("0", Backend.Option(id, "move_drag_and_drop"));
            Assert.Equal("2", Backend.Option(id, "theme_board"));
            Frame();
            Assert.Equal(2, PlayerPrefs.GetInt("theme_board"));
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));

            // A second Start gives a fresh client, so the values below must come from the server
            // at login.
            Start();
            Login("sam", "pw");
            session = Hlp.Session;
            Until(() => session.GetBoardTheme() == 2 && session.GetFiguresTheme() == 1);
            Assert.True(session.IsOptSoundEnabled() && session.IsPromotionToQueenEnabled());
            Assert.False(session.IsDragAndDropEnabled());
            // The click option was never changed, so it must still be on.
            Assert.True(session.IsOptClickEnabled());
            Frame(); // the prefs are written on the main thread (SavePrefInt)
            Engine.Quit();
            Engine.Reset();
            Assert.Equal(2, PlayerPrefs.GetInt("theme_board")); // read back from prefs.json, saved on quit
        }
    }
}
