/*
 * Feeds SessionManager option replies straight into Receive and checks the getters and the
 * PlayerPrefs values they leave after a frame. A result of 0 applies the reply's value. Result 10
 * is dropped, so earlier values stay. Result 6 resets each option to its default whatever value
 * the reply carries: sound off, click moves on, both themes 0.
 */
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>SessionManager's option replies: stored values, result 6 (none stored: the defaults) and other errors; the bets.</summary>
    public class SessionOptionTests
    {
        /// <summary>
        /// Builds the body Receive expects for option.get.response; the value is a string even for
        /// themes, e.g. "3" is read back as board theme 3.
        /// </summary>
        static JObject Reply(int result, string key, string value)
        {
            return new JObject { ["result"] = result, ["key"] = key, ["value"] = value };
        }

        [Fact]
        public void OptionRepliesIncludingNoData()
        {
            Start();
            Player("olga");
            SessionManager s = Hlp.Session;
            Assert.Equal(5, s.GetBets().Count);
            Assert.False(s.IsOptSoundEnabled());
            Assert.False(s.IsPromotionToQueenEnabled());
            Assert.True(s.IsOptClickEnabled() && s.IsDragAndDropEnabled());

            s.Receive("option.get.response", Reply(0, "sound", "1"));
            s.Receive("option.get.response", Reply(0, "move_click", "0"));
            s.Receive("option.get.response", Reply(0, "theme_board", "3"));
            s.Receive("option.get.response", Reply(0, "theme_figure", "1"));
            Assert.True(s.IsOptSoundEnabled());
            Assert.False(s.IsOptClickEnabled());
            Assert.Equal(3, s.GetBoardTheme());
            // PlayerPrefs is written only after a frame passes, so the stored values are checked
            // after Frame; the fallback of 1 for move_click makes the 0 prove it was written.
            Frame();
            Assert.Equal(3, PlayerPrefs.GetInt("theme_board"));
            Assert.Equal(0, PlayerPrefs.GetInt("move_click", 1));

            // Result 10 is an error other than 6, so these values are ignored: sound stays on and
            // the board theme stays 3.
            s.Receive("option.get.response", Reply(10, "sound", "0"));
            s.Receive("option.get.response", Reply(10, "theme_board", "0"));
            Assert.True(s.IsOptSoundEnabled());
            Assert.Equal(3, s.GetBoardTheme());

            // Result 6 means nothing is stored, so every option falls back to its default even
            // though sound was on and the theme was 3.
            s.Receive("option.get.response", Reply(6, "sound", "0"));
            s.Receive("option.get.response", Reply(6, "move_click", "0"));
            s.Receive("option.get.response", Reply(6, "theme_board", "0"));
            s.Receive("option.get.response", Reply(6, "theme_figure", "0"));
            Assert.False(s.IsOptSoundEnabled());
            Assert.True(s.IsOptClickEnabled());
            Assert.Equal(0, s.GetBoardTheme());
            Assert.Equal(0, s.GetFiguresTheme());
        }
    }
}
