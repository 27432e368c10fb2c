/*
 * Switches the login window from its first language to English and checks that the caption is
 * retranslated, that the choice is stored and that it survives a restart with kept data. The
 * caption is found by name among the login window's direct children. It is the same Text object
 * before and after the switch.
 */
using System.Linq;
using Host;
using SeldaLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J4: choosing another language downloads its translations again and retranslates the labels.</summary>
    public class J04LanguageTests
    {
        [Fact]
        public void ChangeLanguageRetranslatesLabels()
        {
            Start();
            LoginWindowController login = Window<LoginWindowController>(IWLogin);
            Text caption = login.transform.Cast<Transform>().Select(t => t.GetComponent<Text>()).First(t => t != null && t.name == ETLogin);
            Assert.Equal("Вход", caption.text);
            Dropdown selector = login.localeSelector.GetComponent<Dropdown>();
            Assert.Equal(new[] { "Русский", "English" }, selector.options.Select(o => o.text));
            Assert.Equal(0, selector.value);

            selector.value = 1;
            login.localeSelector.OnChangedValue();
            Until(() => caption.text == "Log in");
            Assert.Equal("en", Hlp.Locales.GetLocale());
            // Dropdown index 1 is stored as the value 2 under cl_i18n_id, so the index and the
            // stored id differ by one here.
            Assert.Equal(2, PlayerPrefs.GetInt("cl_i18n_id"));
            Assert.Equal("Wrong name or password.", Tr(EDLoginNotFound));

            Start(keepData: true);
            Assert.Contains(ETLogin + ": Log in", Inspector.Texts(Window<LoginWindowController>(IWLogin).gameObject));
            Assert.Equal(1, Window<LoginWindowController>(IWLogin).localeSelector.GetComponent<Dropdown>().value);
        }
    }
}
