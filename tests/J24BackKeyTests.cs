/*
 * Checks that Escape opens the exit window above the login window, and that a second press opens
 * no second copy.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J24: the back key (Escape) opens the exit window, once.</summary>
    public class J24BackKeyTests
    {
        [Fact]
        public void EscapeOpensExitWindow()
        {
            Start();
            Input.Press(KeyCode.Escape);
            Until(() => Open(IWExitGame));
            // Exactly two windows are open, with login under the exit window.
            Assert.Equal(new[] { IWLogin, IWExitGame }, Inspector.OpenWindows().Select(Inspector.Id));
            Input.Press(KeyCode.Escape);
            Frames(3);
            Assert.Equal(IWExitGame, Inspector.Top());
            CloseTop();
            // Closing the exit window leaves login on top.
            Assert.Equal(IWLogin, Inspector.Top());
        }
    }
}
