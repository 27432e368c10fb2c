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
            Social.Edit(u => u.Username.StartsWith("r"), (u, i) => { u.Rating = 2000 - i; u.CountryId = i < 3 ? 3 : 0; });
            general.SetContent(ICRatings);
            ProRatingsListView ratings = Inspector.Find<ProRatingsListView>();
            ratings.Init();
            Until(() => Social.Rows<ProRatingModel>(ratings).Length == 20);
            Assert.Equal(Tr(R_ALL), ratings.dropdownCountry.options[0].text);
            Assert.Equal(6, ratings.dropdownCountry.options.Count);
            Assert.Equal(4, ratings.dropdownStatus.options.Count);
            ProRatingModel first = Social.Rows<ProRatingModel>(ratings)[0];
            Assert.Equal(new[] { "1", "r0", "2000" }, new[] { first.textPosition.text, first.textUsername.text, first.textRating.text });
            Assert.StartsWith(Tr("id.country.de"), first.textCountryAge.text);
            Assert.Equal(UIStr.PageFromPages(1, 2), ratings.listView.textPager.text);

            ratings.OnClickNextPage();
            Until(() => Social.Rows<ProRatingModel>(ratings).Length == 4);
            Assert.Equal(new[] { "21", "22", "23", "24" }, Social.Rows<ProRatingModel>(ratings).Select(r => r.textPosition.text));
            Assert.Equal("rita", Social.Rows<ProRatingModel>(ratings)[3].textUsername.text);

            ratings.dropdownCountry.value = ratings.dropdownCountry.options.FindIndex(o => o.text == Tr("id.country.de"));
            ratings.OnDropDownValueChanged();
            Until(() => Social.Rows<ProRatingModel>(ratings).Length == 3);
            Assert.Equal(UIStr.PageFromPages(1, 1), ratings.listView.textPager.text);
            Social.Edit(u => u.Username == "r1", (u, i) => u.LastSeen = System.DateTime.Now.AddDays(-10));
            ratings.dropdownStatus.value = 1;
            ratings.OnDropDownValueChanged();
            Until(() => Social.Rows<ProRatingModel>(ratings).Length == 2);
            Assert.Equal(new[] { "1", "2" }, Social.Rows<ProRatingModel>(ratings).Select(r => r.textPosition.text));
        }
    }
}
