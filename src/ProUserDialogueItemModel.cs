/*
 * A user row whose click opens the chat window and then initialises the chat controller with this
 * row's id and 0, instead of opening the profile box.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProUserDialogueItemModel : ProUserItemModel {
  public override void OnClickItemButton() {
    Hlp.Scene.OpenWindow("id.window.chat");
    Hlp.VFX.PlayButtonClickSound();

    ChatWindowController chatController = (ChatWindowController)Hlp.GetController("id.window.chat");
    chatController.Init(id, 0);
  }
}
