/*
 * Checks the paged replay list. 21 games between two rivals give bob 21 replays, which is 20 on
 * page 1 and 1 on page 2. A Counter listens for list requests, so the test can show that next and
 * previous stop at the ends without sending a request. A search with no match then shows the empty
 * badge and a 1-of-1 pager.
 */
using Host;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>The paged lists (ProListViewComponent on UniversalListView): pager, next/prev clamped, search, empty badge.</summary>
    public class ListPagingTests
    {
        [Fact]
        public void PagerAcrossPagesClampsAndEmptyBadge()
        {
            Start();
            Rival amy = new Rival("amy"), bob = new Rival("bob");
            using (amy)
            using (bob)
            {
                for (int i = 0; i < 21; i++)
                {
                    PeerGames.Start(amy, bob);
                    amy.Send("chess.resign", new { });
                    amy.Wait("chess.finish");
                    bob.Wait("chess.finish");
                }
            }
            GeneralWindowController general = Player("cleo");
            Counter requests = new Counter();
            Hlp.Request.Listen("chess.list.request", requests);
            ContentReplays replays = (ContentReplays)general.GetContent(ICReplays);
            ProReplaysListView list = replays.replaysListView;
            // The list is set to bob's replays before the content opens, so the first request
            // already asks for them.
            replays.SetParams(bob.Id);
            general.SetContent(ICReplays);
            Until(() => Rows(list) == 20);
            Assert.Contains("textPager: " + UIStr.PageFromPages(1, 2), Inspector.Texts(general.gameObject));

            list.OnClickNextPage();
            Until(() => Rows(list) == 1);
            Assert.Equal(UIStr.PageFromPages(2, 2), list.listView.textPager.text);
            list.OnClickNextPage();
            // Next on the last page is clamped: only the first load and page 2 were requested.
            Assert.Equal(2, requests.Count);
            list.OnClickPrevPage();
            Until(() => Rows(list) == 20);
            list.OnClickPrevPage();
            // Previous goes back to page 1 as the third request; the next Previous, already on
            // page 1, sends none.
            Assert.Equal(3, requests.Count);
            Assert.Equal(UIStr.PageFromPages(1, 2), list.listView.textPager.text);

            list.inputSearch.text = "nobody";
            list.OnClickSearch();
            Until(() => Inspector.Texts(general.gameObject).Contains(Tr(R_LIST_EMPTY)));
            Assert.Equal(0, Rows(list));
            // An empty result still shows page 1 of 1.
            Assert.Equal(UIStr.PageFromPages(1, 1), list.listView.textPager.text);
        }

        static int Rows(ProListViewComponent list)
        {
            // Waiting one frame first lets rows destroyed in the last frame go, since Unity
            // destroys objects at the end of a frame.
            Frame();
            return list.listView.GetComponentsInChildren<ProReplayModel>().Length;
        }
    }
}
