/*
 * Tests the rating list, friend toggling from a private-message row, the chat's day badges and the
 * profile calendar, partly by reaching into the running server. Field reads GameServer's
 * non-public fields of Backend by name. Edit changes matching records while holding the server's
 * sync lock, so edits don't race its own request handling. Shown flattens a list view into
 * strings, which lets one array compare the whole visible order, badges included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Host;
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;
using static Tests.Social;

namespace Tests
{
    /// <summary>Helpers of the social job tests: players made and edited in the stand-in, what a list shows.</summary>
    public static class Social
    {
        /// <summary>
        /// Registers count accounts named prefix0, prefix1 and so on over one connection; replies
        /// are not checked.
        /// </summary>
        public static void Register(int count, string prefix)
        {
            using (Peer p = new Peer())
            {
                for (int i = 0; i < count; i++)
                {
                    p.Ask("user.register", new { username = prefix + i, password = "pw", email = "" });
                }
            }
        }

        public static void Edit(Func<Server.User, bool> which, Action<Server.User, int> change)
        {
            Edit("users", which, change);
        }

        /// <summary>Changes the matching records of a list of the stand-in ("users", "messages"), in order, under its lock.</summary>
        public static void Edit<T>(string list, Func<T, bool> which, Action<T, int> change)
        {
            lock (Field<object>("sync"))
            {
                int i = 0;
                // Matches are copied with ToList before change runs, so change may alter what the
                // filter reads; i counts matches from 0.
                foreach (T x in Field<List<T>>(list).Where(which).ToList())
                {
                    change(x, i++);
                }
            }
        }

        public static T Field<T>(string name)
        {
            // A wrong name makes GetField return null, and this call then throws.
            return (T)typeof(Server.GameServer).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Backend);
        }

        /// <summary>What a list shows top to bottom: its rows' texts, "[text]" for a badge.</summary>
        public static string[] Shown<T>(ProListViewComponent list, Func<T, string> row) where T : ModelConcrete
        {
            // Inactive children are skipped; a child without a list item view counts as a badge
            // and shows its first Text, e.g. "[Today]".
            return list.listView.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<UniversalListItemView>() is UniversalListItemView v
                ? row((T)v.viewModel) : "[" + t.GetComponentInChildren<UnityEngine.UI.Text>()?.text + "]").ToArray();
        }
    }

    /// <summary>Rules the social jobs rest on: rating positions, friend toggling, chat day badges, calendar clamping.</summary>
    public class SocialRulesTests
    {
        /// <summary>
        /// Every page claims item_cnt 5 and count 99 whatever rows are passed, which is what the
        /// positions are computed from.
        /// </summary>
        static JObject Page(int requestId, params object[] rows)
        {
            return JObject.FromObject(new { request_id = requestId, item_cnt = 5, count = 99, data = rows });
        }

        [Fact]
        public void PositionsUseThePageAndServerPageSizeOfOwnReplies()
        {
            Start();
            Player("rob").SetContent(ICRatings);
            ProRatingsListView ratings = Inspector.Find<ProRatingsListView>();
            Until(() => ratings.GetComponentsInChildren<ProRatingModel>().Length > 0);
            // Asking for page 2 clears the rows, and waiting for that ensures the rows checked
            // later come only from the replies below.
            ratings.RequestPage(2, "");
            Until(() => ratings.GetComponentsInChildren<ProRatingModel>().Length == 0);
            object row = new { id = 1, username = "x", country_str = "", age = 0, rating = 1500.7 };
            // The IRRatingAll reply is not this list's own request and adds no row; the
            // IRRatingMain one, with page 2 counted from 0 and size 5, numbers its rows 2*5+1 = 11
            // and 12, and 1500.7 shows as 1500.
            ratings.Receive("chess.rating.response", Page(IRRatingAll, row));
            ratings.Receive("chess.rating.response", Page(IRRatingMain, row, row));
            Until(() => ratings.GetComponentsInChildren<ProRatingModel>().Select(r => r.textPosition.text + " " + r.textRating.text).SequenceEqual(new[] { "11 1500", "12 1500" }));
        }

        [Fact]
        public void DialogueRowTogglesFriendByReceiverIdAndShowsTheLastAvatarAsked()
        {
            Start();
            Register(1, "t");
            Player("tia");
            int t0 = 0;
            Edit(u => u.Username == "t0", (u, i) => t0 = u.Id);
            Hlp.Scene.OpenWindow(IWPrivateMessages);
            ProUserDialogueMessageItemModel row = UnityEngine.Object.Instantiate(Window<PrivateMessagesWindowController>(IWPrivateMessages).tabLists[0].listView.prefabItem)
                .GetComponentInChildren<ProUserDialogueMessageItemModel>();
            // The row's id differs from id_receiver, so the friend toggling passes only if it uses
            // id_receiver.
            row.Populate(JObject.FromObject(new { id = t0 + 1000, id_receiver = t0, cnt_new = 0, message = "m", avatar = "", username = "t0", rating = "1200", is_friend = 0 }));
            Func<string> friends = () => { string s = null; Edit(u => u.Username == "tia", (u, i) => s = string.Join(",", u.Friends)); return s; };
            // The first click adds t0 and the second removes it; the server's friend list is
            // polled under the sync lock until it matches, and the button ends unrotated.
            row.OnClickAppendButton();
            Assert.True(Flashed(Tr("id.str.friend.added")));
            Until(() => friends() == t0.ToString());
            row.OnClickAppendButton();
            Assert.True(Flashed(Tr("id.str.friend.removed")));
            Assert.Equal(0f, row.imageAppendBtn.transform.localRotation.eulerAngles.z, 1);
            Until(() => friends() == "");

            // Byte buffer for a small PNG header whose width and height bytes are set to 2, so the
            // uploaded avatar is 2 wide while the last one asked is expected 1 wide.
            byte[] png = new byte[24];
            "\u0089PNG\r\n\u001a\n\0\0\0\rIHDR".Select(c => (byte)c).ToArray().CopyTo(png, 0);
            (png[19], png[23]) = (2, 2);
            HttpResponseMessage upload = new HttpClient().Send(new HttpRequestMessage(HttpMethod.Post, "https://game-server.example/api/upload") { Content = new ByteArrayContent(png) });
            string first = (string)JObject.Parse(new System.IO.StreamReader(upload.Content.ReadAsStream()).ReadToEnd())["data"];
            string last = Server.GameServer.Api + "/img/avatars/last.png";
            // Two requests in a row: the first download may finish later, yet the shown sprite
            // must be the one asked last.
            row.avatar.SetImage(first);
            row.avatar.SetImage(last);
            Until(() => Hlp.Cache.WebImageExists(last));
            // The extra frames give a late first download time to overwrite the sprite if it
            // would.
            Frames(30);
            Assert.Equal((1f, 1f), (Hlp.Cache.GetWebImage(last).rect.width, row.avatar.GetComponent<Image>().sprite.rect.width));
        }

        [Fact]
        public void ChatDayBadgesGoAboveEachDaysTopMessage()
        {
            Start();
            Player("dan");
            Hlp.Scene.OpenWindow(IWChat);
            ChatWindowController chat = Window<ChatWindowController>(IWChat);
            chat.Init(1);
            Frames(5);
            DateTime old = DateTime.Today.AddYears(-1), yesterday = DateTime.Today.AddDays(-1);
            // Each message's time is its id in hours past the day's midnight, so ids order the
            // messages within a day.
            Func<int, string, DateTime, object> m = (id, text, d) => new { id, username = "x", message = text, created = d.AddHours(id).ToString("yyyy-MM-dd HH:mm:ss") };
            // The game-channel page is not shown in this chat, so only the four chat messages
            // arrive.
            chat.messagesListView.Receive("chat.messages.response", Page(IRMessagesGame, m(9, "game", DateTime.Today)));
            chat.messagesListView.Receive("chat.messages.response", Page(IRMessagesChat, m(5, "today", DateTime.Today), m(4, "y2", yesterday), m(3, "y1", yesterday), m(2, "old", old)));
            Until(() => chat.messagesListView.GetComponentsInChildren<ProMessageModel>().Length == 4);
            chat.inputMessage.text = "sent";
            // The sent message lands under today's badge; the list runs oldest first, with one
            // badge above each day's top message: a full date with translated month, then
            // yesterday, then today.
            chat.OnClickSend();
            Assert.Equal(new[] { "[" + old.Day + " " + Tr(cultureMonths[old.Month - 1]) + " " + old.Year + "]", "old", "[" + Tr(R_YESTERDAY) + "]", "y1", "y2", "[" + Tr(R_TODAY) + "]", "today", "sent" },
                Shown<ProMessageModel>(chat.messagesListView, r => r.textMessage.text));
        }

        [Fact]
        public void CalendarClampsAndWraps()
        {
            Start();
            Player("cal").SetContent(ICEditProfile);
            ProCalendarView calendar = Inspector.Find<ProCalendarView>();
            int year = DateTime.Today.Year;
            // Out-of-range parts are clamped: 1900 up to 1945, month 14 down to 12, day 40 down to
            // 31.
            calendar.SetDate(1900, 14, 40);
            Assert.Equal(new DateTime(1945, 12, 31), calendar.GetDate());
            // A year past the current one clamps to this year, and February 31 to that year's last
            // February day.
            calendar.SetDate(3000, 2, 31);
            Assert.Equal(new DateTime(year, 2, DateTime.DaysInMonth(year, 2)), calendar.GetDate());
            calendar.InitDate(2021, 3, 31);
            // Going back from March 31 keeps the day inside February: 28 in 2021.
            calendar.ChangeMonth(-1);
            Assert.Equal(new DateTime(2021, 2, 28), calendar.GetDate());
            calendar.InitDate(2020, 12, 5);
            // Months wrap within the same year: December plus one gives January 2020, not 2021.
            calendar.ChangeMonth(1);
            Assert.Equal(new DateTime(2020, 1, 5), calendar.GetDate());
            calendar.InitDate(year, 1, 1);
            // Years wrap as well: one past the current year returns to 1945.
            calendar.ChangeYear(1);
            Assert.Equal(new DateTime(1945, 1, 1), calendar.GetDate());
        }
    }
}
