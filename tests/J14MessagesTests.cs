/*
 * Checks private messages across two clients. A Peer registers mia and max, and max sends mia 24
 * messages, half of them backdated a day. mia then logs in and opens the dialogue list and the
 * paged chat, with its day badges. The test goes on to send and receive, to the notice and unread
 * counter for a message arriving while the chat is closed, and to clearing the chat. The Chat
 * helper flattens the shown chat into one string.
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
    /// <summary>J14: dialogues, a chat loaded page by page with day badges, send, clear, an incoming message's notice and unread counters.</summary>
    public class J14MessagesTests
    {
        /// <summary>
        /// Joins the shown chat entries with "|", skipping skip entries and taking take, where day
        /// badges count as entries, as "[Yesterday]".
        /// </summary>
        static string Chat(int skip, int take = 3)
        {
            return string.Join("|", Social.Shown<ProMessageModel>(Window<ChatWindowController>(IWChat).messagesListView, m => m.textMessage.text).Skip(skip).Take(take));
        }

        [Fact]
        public void DialoguesChatSendClearAndNotice()
        {
            Start();
            using (Peer p = new Peer())
            {
                int mia = (int)p.Ask("user.register", new { username = "mia", password = "pw", email = "" })["id_user"];
                p.Ask("user.register", new { username = "max", password = "pw", email = "" });
                p.Ask("user.login", new { username = "max", password = "pw" });
                for (int i = 1; i <= 24; i++)
                {
                    p.Ask("chat.send", new { id_receiver = mia, game_chat = 0, message = "m" + i });
                }
                // Messages 1 to 12 are dated yesterday, so the chat splits into a yesterday block
                // and a today block, each with a badge.
                Social.Edit<Server.Message>("messages", m => m.Id <= 12, (m, i) => m.Created = DateTime.Now.AddDays(-1));
                GeneralWindowController general = Login("mia", "pw");
                Until(() => Open(IWMoneyBonus));
                CloseTop();
                // All 24 unread messages show on the counter before any dialogue is opened.
                Assert.Equal("24", general.unreadPmCounter.textTarget.text);

                Hlp.Scene.OpenWindow(IWPrivateMessages);
                ProListViewComponent dialogues = Window<PrivateMessagesWindowController>(IWPrivateMessages).tabLists[0];
                Until(() => dialogues.GetComponentsInChildren<ProUserDialogueMessageItemModel>().Length == 1);
                ProUserDialogueMessageItemModel row = dialogues.GetComponentsInChildren<ProUserDialogueMessageItemModel>()[0];
                // For a dialogue row, the second text line holds the last message in bold teal.
                Assert.Equal(("max", "<b><color=teal>m24</color></b>"), (row.textUsername.text, row.textCountryAge.text));
                row.OnClickItemButton();
                ChatWindowController chat = Window<ChatWindowController>(IWChat);
                // The first page holds m5 to m24 with two badges, 22 entries: badge at 0, m5 to
                // m12 at 1 to 8, today's badge at 9, m13 to m24 at 10 to 21.
                Until(() => Chat(21, 1) == "m24");
                string yesterday = "[" + Tr(R_YESTERDAY) + "]", today = "[" + Tr(R_TODAY) + "]";
                Assert.Equal(yesterday + "|m5|m6", Chat(0));
                Assert.Equal("m12|" + today + "|m13", Chat(8));
                // Opening the chat marks the messages read, so the counter hides.
                Assert.False(general.unreadPmCounter.gameObject.activeSelf);
                chat.messagesListView.OnClickNextPage();
                // The earlier page adds m1 to m4 to the yesterday block, with no second badge, so
                // there are now 26 entries.
                Until(() => Chat(0) == yesterday + "|m1|m2");
                Frames(3);
                // Every loaded item must have been laid out with a height, including those added
                // by the second page.
                Assert.DoesNotContain(chat.messagesListView.GetComponentsInChildren<ProMessageModel>(), m => m.layoutItem.preferredHeight == 0);

                chat.inputMessage.text = "hello";
                chat.OnClickSend();
                Assert.Equal("hello", (string)p.Wait("chat.send")["message"]);
                p.Send("chat.send", new { id_receiver = mia, game_chat = 0, message = "yo" });
                // "hello" and "yo" follow m24, at entries 26 and 27.
                Until(() => Chat(26) == "hello|yo");
                // A message arriving while its chat is open raises no flash notice.
                Assert.DoesNotContain(Inspector.Live(typeof(FlashPrivateMessage)), f => f.gameObject.activeInHierarchy);

                CloseTop();
                p.Send("chat.send", new { id_receiver = mia, game_chat = 0, message = "again" });
                Until(() => general.unreadPmCounter.textTarget.text == "1");
                FlashPrivateMessage flash = Inspector.Live(typeof(FlashPrivateMessage)).Cast<FlashPrivateMessage>().First(f => f.gameObject.activeInHierarchy);
                Assert.Equal("again", flash.textMessage.text);
                flash.OnClickItem();
                // On reopening, the last 20 of 27 messages load: a badge, m8 to m12, a badge, m13
                // to m24, hello, yo, again, so "again" is entry 21.
                Until(() => Open(IWChat) && Chat(21, 1) == "again");
                Assert.False(general.unreadPmCounter.gameObject.activeSelf);
                chat.OnClickClear();
                Frames(2);
                // Clearing empties the client's list and deletes the messages on the server too.
                Assert.Equal("", Chat(0));
                Assert.Equal(0, (int)p.Ask("chat.messages", new { id_receiver = mia, id_game = 0, page = 0 })["count"]);
            }
        }
    }
}
