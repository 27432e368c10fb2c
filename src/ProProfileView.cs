/*
 * Shows another user's profile and the actions on it. Init requests the profile with this view as
 * listener and with a request id. Receive accepts only the response carrying the same request_id
 * and passes it to FillData through Hlp.Callback. FillData fills the player and bio cards and the
 * friend flag. The buttons start a new game against the user, open a chat, toggle friendship or
 * close the window.
 */
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;
using Fenrelio.Event;
using Prime31.ZestKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ProProfileView : MonoBehaviour, IEventListener
{

    // graphics
    public ScrollRect scrollRect;
    public ProPlayerCardView playerCard;
    public ProBioInfoView bioInfoCard;
    public Text textAppendSign;
    public Text textAppendWords;
    public Button btnFight;

    /// <summary>
    /// 1 means the user is a friend; any other value shows the add option.
    /// </summary>
    protected int isFriend;
    protected int userId;
    protected int requestId;
    protected GameObject initiator;

    public int GetOwnerId()
    {
        return userId;
    }
    
    public void Init(int userId, int requestId = 0)
    {
        if (scrollRect != null)
        {
            // Vector2.up is (0, 1), which scrolls back to the top for each newly shown profile.
            scrollRect.normalizedPosition = Vector2.up;
        }

        this.userId = userId;
        this.requestId = requestId;

        if (btnFight != null) {
            // Fight is disabled while gameplay content is shown, except during a replay.
            if (Hlp.GeneralContentEquals("id.content.gameplay") && !Hlp.Chess.IsReplay()) {
                btnFight.interactable = false;
            } else {
                btnFight.interactable = true;
            }
        }

        Hlp.Request.DoGetProfile(this, userId, requestId);
    }

    public void OnClickAttack()
    {
        NewGameWindowController gameController = (NewGameWindowController) Hlp.GetController("id.window.new.game");
        // The enemy id is set before the window opens, so it is already in place when the window
        // shows.
        gameController.SetEnemyId(this.userId);
        Hlp.Scene.OpenWindow("id.window.new.game");
        Hlp.VFX.PlayButtonClickSound();
    }

    public void OnClickAppend()
    {
        // Toggles locally and sends the new value, updating the sign at once without waiting for
        // the server.
        if (isFriend == 1)
        {
            isFriend = 0;
        }
        else
        {
            isFriend = 1;
        }

        Hlp.Request.DoFriendAppend(this.userId, this.isFriend);
        RefreshSign();

        Hlp.VFX.PlayButtonClickSound();
    }

    public void OnClickChat()
    {
        Hlp.Scene.OpenWindow("id.window.chat");
        ChatWindowController controller = (ChatWindowController) Hlp.GetController("id.window.chat");
        controller.Init(userId);

        Hlp.VFX.PlayButtonClickSound();
    }

    public void OnClickBackButton()
    {
        Hlp.Scene.CloseWindow();
        Hlp.VFX.PlayButtonClickSound();
    }

    public void FillData(JObject args)
    {
        if (playerCard != null)
        {
            playerCard.Init(args);
            playerCard.InitGameStatistic(args);
        }

        if (bioInfoCard != null)
        {
            bioInfoCard.Init(args);
        }

        // Throws if is_friend is missing or not an integer, after both cards are already filled.
        isFriend = (int) args["is_friend"];
        RefreshSign();
    }

    public void RefreshSign()
    {
        if (textAppendSign == null)
        {
            return;
        }

        if (isFriend == 1)
        {
            textAppendSign.text = "-";
            if (textAppendWords != null)
            {
                textAppendWords.text = Hlp.i18n("id.str.rem.from.friends");
            }
        }
        else
        {
            textAppendSign.text = "+";
            if (textAppendWords != null)
            {
                textAppendWords.text = Hlp.i18n("id.str.add.to.friends");
            }
        }
    }

    // IEventListener methods
    public void Receive(string action, JObject args)
    {
        if (action == "user.profile.response")
        {
            JProperty property = args.Property("request_id");
            // Responses that lack request_id, or carry another id, are dropped, so a reply to an
            // earlier Init cannot overwrite the current profile.
            if (property != null && (int) property.Value == this.requestId)
            {
                Hlp.Callback.Run(delegate {
                    FillData(args);
                });
            }
        }
    }

}
