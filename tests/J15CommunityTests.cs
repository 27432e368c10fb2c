/*
 * Checks the community page. Three players c0 to c2 plus cora are set up, with c1 online through a
 * Peer. c2 gets the best rating and one finished game. The best player's card and the server
 * figures (online players, games, countries) are then checked.
 */
using System.Collections.Generic;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J15: community: the best player's card and statistics, the server's online players, games and countries.</summary>
    public class J15CommunityTests
    {
        [Fact]
        public void BestPlayerAndServerFigures()
        {
            Start();
            Social.Register(3, "c");
            using (Peer p = new Peer())
            {
                p.Ask("user.login", new { username = "c1", password = "pw" });
                GeneralWindowController general = Player("cora");
                // Alternating country ids 1 and 2 over the four players give 2 countries.
                Social.Edit(u => true, (u, i) => u.CountryId = i % 2 + 1);
                Social.Edit(u => u.Username == "c2", (u, i) =>
                {
                    (u.Rating, u.Wins, u.Loses, u.Draws) = (1900, 7, 3, 2);
                    // The game is added straight to the server's games list. White and Black are
                    // the same user because only the count matters.
                    Social.Field<List<Server.Game>>("games").Add(new Server.Game { Id = 1, White = u, Black = u, Finished = true });
                });
                general.SetContent(ICCommunity);
                ContentCommunity community = general.GetContent(ICCommunity).GetComponent<ContentCommunity>();
                Until(() => community.bestPlayerView.textUsername.text == "c2");
                Assert.Equal(("1900", Tr("id.str.rank.expert")), (community.bestPlayerView.textRating.text, community.bestPlayerView.textRank.text));
                GamesStatisticView best = community.bestPlayerView.gameStatisticView, server = community.serverStatsView;
                Assert.Equal("7 3 2", best.textFirst.text + " " + best.textSecond.text + " " + best.textThird.text);
                // Worked figures: 2 online (c1's peer and cora), 1 game, 2 countries.
                Assert.Equal("2 1 2", server.textFirst.text + " " + server.textSecond.text + " " + server.textThird.text);
            }
        }
    }
}
