/*
 * Checks start-up with no server: the retry panel shows with its button enabled and no login
 * window. Once the server runs, a retry disables the button until login opens and the panel hides.
 * Then locales, countries and translations must be loaded, the login texts translated, the splash
 * gone and the developer bar hidden.
 */
using Host;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J1: start-up downloads (locales, translations, countries) then the login window; a failed download shows the retry panel.</summary>
    public class J01StartTests
    {
        [Fact]
        public void DownloadsThenLoginAndRetryPanelOnFailure()
        {
            Start(server: false, login: false);
            SceneManager scene = SceneManager.Instance;
            Until(() => scene.connectionProblemsSection.activeSelf);
            Assert.True(scene.buttonTryConnectAgain.interactable);
            Assert.False(Open(IWLogin));

            StartServer();
            scene.TryDownloadAgain();
            // The button is disabled at once, before any frame runs.
            Assert.False(scene.buttonTryConnectAgain.interactable);
            Until(() => Open(IWLogin));
            Assert.False(scene.connectionProblemsSection.activeSelf);
            Assert.Equal(2, Hlp.Locales.GetLocaleList().Count);
            Assert.NotEmpty(Hlp.Locales.GetCountryList());
            Assert.Equal("Вход", Tr(ETLogin));
            Until(() => Inspector.Texts(Window<LoginWindowController>(IWLogin).gameObject).Contains(ETLogin + ": Вход"));
            Until(() => scene.splashScreen == null);
            Assert.False(Inspector.Find<DeveloperBar>().gameObject.activeInHierarchy);
        }
    }
}
