using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J21: when the connection is lost the reconnect window shows, and once back the game logs in again by the last method.</summary>
    public class J21ReconnectTests
    {
        [Fact]
        public void ConnectionLostThenLoggedInAgain()
        {
            Start();
            Player("rita");
            int id = Hlp.Session.GetId();
            Assert.True(Backend.Online(id));

            Backend.Stop();
            Until(() => Open(IWAutoEnter));
            Assert.True(Hlp.Scene.IsInConnection());
            Assert.False(Backend.Online(id));

            StartServer();
            Until(() => !Open(IWAutoEnter) && Backend.Online(id));
            Assert.False(Hlp.Scene.IsInConnection());
            Assert.Equal(IWGeneral, Host.Inspector.Top());
            Assert.Equal(0, Hlp.Session.GetLoginMethod());
            Assert.Equal("rita", Hlp.Session.GetUsername());
        }
    }
}
