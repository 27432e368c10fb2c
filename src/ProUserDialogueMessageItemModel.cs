/*
 * Fills a dialogue-list row from a conversation JSON. The id becomes the receiver's, and the last
 * message takes the place of country and age.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProUserDialogueMessageItemModel : ProUserDialogueItemModel {
  public override void Populate(JObject model) {
    this.model = model;
    // The inherited click handler opens the chat with this receiver id.
    id = (int)model["id_receiver"];
    int cntNew = (int)model["cnt_new"];
    string message = (string)model["message"];

    // Any positive cnt_new wraps the message in rich-text tags that make it bold and teal.
    if (cntNew > 0) {
      message = "<b><color=teal>" + message+ "</color></b>";
    }

    avatar.SetImage((string)model["avatar"]);
    textCountryAge.text = message;
    textUsername.text = (string)model["username"];
    textRating.text = (string)model["rating"];

    int isFriend = (int)model["is_friend"];
    if( isFriend == 1 ) {
      SetAppendRemove();
    } else {
      SetAppendPlus();
    }
  }
}
