/*
 * Plays ann against bob on the board view, checking the board, bars, dead pools and sounds after
 * each step. Ann moves by tapping and dragging squares; Play makes the other moves, and bob
 * answers the draw offer and the take-back. Ann resigns at the end and the status reads as a black
 * win, so she plays white.
 */
using System.Linq;
using SeldaLor;
using UnityEngine;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;
using static Tests.Rival;

namespace Tests
{
    /// <summary>J7: play against the rival: board, legal moves, moves by tap and by drag (refused when drag is off) and a capture with sounds, clocks; draw, take-back and resign (the player answering: GameRulesTests).</summary>
    public class J07PlayTests
    {
        [Fact]
        public void MovesCapturesOffersAndResign()
        {
            Start();
            Rival bob = new Rival("bob");
            ContentGamePlay play = Begin(Player("ann"), bob);
            // captured counts the Image components under a dead pool and is used as the number of
            // captured pieces that pool shows.
            System.Func<ProDeadPoolView, int> captured = pool => pool.GetComponentsInChildren<UnityEngine.UI.Image>().Length;
            ConfirmWindowController confirm = Window<ConfirmWindowController>(IWConfirmAction);
            // Sound is switched on before any move so that the capture sound can be found among
            // the played clips.
            Hlp.Session.SetOptSound(true);
            Frames(2);
            Assert.Equal((32, 'P', 'k'), (play.boardView.figuresWrapper.GetComponentsInChildren<VelveLia.UIChessPiece>().Length, Shown(play, "e2"), Shown(play, "e8")));
            Assert.Equal(("ann", "bob", "05:00"), (play.playerBar.textUsername.text, play.enemyBar.textUsername.text, play.enemyBar.textTimer.text));
            Assert.True(play.playerBar.imageTurnMarker.gameObject.activeSelf);

            Tap("e2");
            Assert.Equal(3, play.boardView.selectionWrapper.transform.childCount);
            Tap("e5");
            Assert.False(play.boardView.selectionWrapper.activeSelf);
            Hlp.Session.SetOptDragAndDrop(false);
            Drag("e2", "e4");
            // Five frames pass before the check, so a drag that had been taken while drag is off
            // would have time to show on the board.
            Frames(5);
            Assert.Equal(('P', 0), (Shown(play, "e2"), Hlp.Chess.GetMovesCount()));
            Hlp.Session.SetOptDragAndDrop(true);
            Drag("e2", "e4");
            Until(() => Hlp.Chess.GetMovesCount() == 1);
            Frames(1);
            Assert.Equal(('.', 'P', true), (Shown(play, "e2"), Shown(play, "e4"), play.enemyBar.imageTurnMarker.gameObject.activeSelf));
            Play(bob, "d7d5");
            // The count of played clips is taken before the capture, so only the clips played by
            // it are searched for soundDie.
            int sounds = AudioSource.PlayedClips.Count;
            Play(bob, "e4d5");
            Frames(1);
            Assert.Equal((31, 'P', 1, 0, true), (play.boardView.figuresWrapper.GetComponentsInChildren<VelveLia.UIChessPiece>().Length, Shown(play, "d5"),
                captured(play.blackDeadPool), captured(play.whiteDeadPool), AudioSource.PlayedClips.Skip(sounds).Intersect(Hlp.VFX.soundDie).Any()));

            play.OnClickDraw();
            confirm.OnClickAgree();
            Assert.Equal(ACRequestSend, (int)bob.Wait("chess.draw.response")["status"]);
            bob.Send("chess.draw", new { status = ACRequestCancel });
            Assert.Equal(Tr(R_REQUEST_REJECTED), Popup());
            CloseTop();

            play.OnClickAbort();
            confirm.OnClickAgree();
            bob.Wait("chess.abort.response");
            bob.Send("chess.abort", new { status = ACRequestAgree });
            Assert.Equal(Tr(R_REQUEST_ACCEPTED), Popup());
            CloseTop();
            // The take-back undoes the capture: d5 holds a black pawn again and e4 the white one,
            // the black dead pool is empty and it is ann's turn.
            Assert.Equal(('p', 'P', 0, true), (Shown(play, "d5"), Shown(play, "e4"), captured(play.blackDeadPool), play.playerBar.imageTurnMarker.gameObject.activeSelf));

            play.OnClickResign();
            // No untranslated id.str key may be left in the confirmation text.
            Assert.DoesNotContain("id.str", confirm.uiTitle.text + confirm.uiMessage.text);
            confirm.OnClickAgree();
            Assert.Equal(Hlp.Session.GetId(), (int)bob.Wait("chess.resign.response")["id_user"]);
            Until(() => Open(IWFinish));
            Assert.Equal((Tr(R_BLACK_WON) + ". " + Tr(R_RESIGNED), true), (play.textStatus.text, Hlp.Chess.IsEndGame()));
        }
    }
}
