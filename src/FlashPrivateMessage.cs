/*
 * A timed toast for an incoming private message that shows the sender's avatar and text. Tapping
 * it opens the chat window for that sender and then destroys the toast; otherwise it destroys
 * itself after lifeTime seconds.
 */
using SeldaLor;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FlashPrivateMessage : MonoBehaviour
{
    public Text textMessage;
    public SeldaLor.WebImage imageAvatar;
    public float lifeTime = 3;

    protected float pastTime;
    protected JObject model;

    public void Init(JObject model, string avatar, string msg)
    {
        pastTime = 0;
        textMessage.text = msg;
        imageAvatar.SetImage(avatar);
        this.model = model;
        ShowFlashMsg();
    }

    public void ShowFlashMsg()
    {
        gameObject.SetActive(true);
    }

    void Update()
    {
        pastTime += Time.deltaTime;
        if (pastTime >= lifeTime)
        {
            HideFlashMsg();
        }
    }

    public void OnClickClose()
    {
        HideFlashMsg();
    }

    public void OnClickItem()
    {
        Hlp.Scene.OpenWindow("id.window.chat");
        ChatWindowController controller = (ChatWindowController)Hlp.GetController("id.window.chat");

        // The model must hold integer game_chat and id_sender fields. A game_chat of 0 opens a
        // plain chat with game id 0, and any other value ties the chat to the current game id.
        int isGameChat = (int)model["game_chat"];
        if (isGameChat == 0)
        {
            controller.Init((int)model["id_sender"], 0);
        }
        else
        {
            controller.Init((int)model["id_sender"], Hlp.Chess.GetGameId());
        }

        // The toast is destroyed only after the chat controller has been initialized, so the model
        // is still available while the controller is set up.
        HideFlashMsg();
    }

    protected void HideFlashMsg()
    {
        Destroy(gameObject);
    }
}
