/*
 * Checks that feedback is sent to the server, trimmed, and that a notice shows when it is
 * accepted.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J18: feedback (theme and message) is sent and a notice is shown.</summary>
    public class J18FeedbackTests
    {
        [Fact]
        public void FeedbackSentAndNoticeShown()
        {
            Start();
            Player("fay").OpenWindow(IWFeedback);
            Until(() => Open(IWFeedback));
            FeedbackWindowController feedback = Window<FeedbackWindowController>(IWFeedback);
            // The padded theme must reach the server trimmed as "Board".
            feedback.textTheme.text = " Board ";
            feedback.textMessage.text = "The board turns nicely.";
            feedback.SendFeedback();
            Until(() => Flashed(Tr(R_FEEDBACK_ACCEPTED)));
            Assert.False(Open(IWFeedback));
            // The window closes on success and its message box is cleared.
            Assert.Equal(string.Empty, feedback.textMessage.text);
            Assert.Equal("Board", (string)Backend.LastFeedback()["theme"]);
            Assert.Equal("The board turns nicely.", (string)Backend.LastFeedback()["message"]);
        }
    }
}
