/*
 * Fills the ratings list with 23 registered users and the player, gives them descending ratings
 * and checks positions across two pages and under the country and status filters. rita is created
 * before the edit so that she gets a rating too.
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
    /// <summary>J11: ratings with positions across pages, country and period filters.</summary>
    public class J11RatingsTests
    {
        [Fact]
        public void PositionsPagesAndFilters()
        {
            Start();
            Social.Register(23, "r");
            GeneralWindowController general = Player("rita");
            // Matching users get 2000 minus their index, so r0 has 2000, r22 has 1978 and rita,
            // the 24th, has 1977; only the first three get country 3.
            Social.Edit(u => u.Username.StartsWith("r"), (u, i) => (u.Rating, u.CountryId) = (2000 - i, i < 3 ? 3 : 0));
            general.SetContent(ICRatings);
            ProRatingsListView ratings = Inspector.Find<ProRatingsListView>();
            Func<string[]> shown = () => Social.Shown<ProRatingModel>(ratings, r => r.textPosition.text + " " + r.textUsername.text + " " + r.textRating.text);
            Until(() => shown().Length == 20);
            Assert.Equal(new[] { Tr(R_ALL), Tr("id.country.de") }, ratings.dropdownCountry.options.Take(2).Select(o => o.text));
            Assert.Equal(new[] { "1 r0 2000", "2 r1 1999" }, shown().Take(2));
            Assert.Equal(UIStr.PageFromPages(1, 2), ratings.listView.textPager.text);
            ratings.OnClickNextPage();
            Until(() => shown().Length == 4);
            // With 20 rows on a page, the second page holds positions 21 to 24.
            Assert.Equal(new[] { "21 r20 1980", "22 r21 1979", "23 r22 1978", "24 rita 1977" }, shown());

            ratings.dropdownCountry.value = 1;
            ratings.OnDropDownValueChanged();
            Until(() => shown().Length == 3);
            Assert.StartsWith(Tr("id.country.de"), ratings.GetComponentsInChildren<ProRatingModel>()[0].textCountryAge.text);
            Social.Edit(u => u.Username == "r1", (u, i) => u.LastSeen = DateTime.Now.AddDays(-10));
            ratings.dropdownStatus.value = 1;
            ratings.OnDropDownValueChanged();
            // r1, last seen ten days ago, drops out of the list and r2 moves up to position 2.
            Until(() => shown().SequenceEqual(new[] { "1 r0 2000", "2 r2 1998" }));
        }
    }
}
