/*
 * Shows a user row with avatar, country and age, name and floored rating, and keeps the friendship
 * state in the stored JSON. The append button image is turned 45 degrees for a friend and left at
 * 0 otherwise. A toggle flips is_friend in the model, updates the icon, flashes a localized notice
 * and sends the new state through Hlp.Request. The click handlers open this user's profile either
 * in the profile-box popup or as content of the general window, initialising the profile view with
 * the stored id.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProUserItemModel : ModelConcrete {
  public Text textUsername;
  public Text textCountryAge;
  public Text textRating;
  public Image imageAppendBtn;
  public WebImage avatar;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    this.model = model;
    id = (int)model["id"];

    string country = Hlp.i18n((string)model["country_str"]);
    float age = (float)model["age"];

    avatar.SetImage((string)model["avatar"]);
    textCountryAge.text = UIStr.CountryAndAge(country, (int)age);
    textUsername.text = (string)model["username"];
    textRating.text = Mathf.FloorToInt((float)model["rating"]).ToString();

    int isFriend = (int)model["is_friend"];
    if( isFriend == 1 ) {
      SetAppendRemove();
    } else {
      SetAppendPlus();
    }
  }

  /// <summary>
  /// Reads the model stored by Populate, so Populate must run first. Writing the flipped is_friend
  /// value back means the next click toggles the other way.
  /// </summary>
  protected void FriendStatusToggle() {
    int isFriend = (int)model["is_friend"];
    JProperty friendId = model.Property("id_receiver");
    JProperty modelId = model.Property("id");
    int fId = 0;

    // id_receiver (the user of a dialogue row) takes precedence over id; if neither exists, 0 is sent.
    if (friendId != null) {
      fId = (int)friendId.Value;
    } else if (modelId != null) {
      fId = (int)modelId.Value;
    }

    // The model, icon and notice change before the request is sent.
    if (isFriend == 1) {
      model["is_friend"] = 0;
      SetAppendPlus();
      Hlp.Scene.Flash(Hlp.i18n("id.str.friend.removed"));
      Hlp.Request.DoFriendAppend(fId, 0);
    } else {
      model["is_friend"] = 1;
      SetAppendRemove();
      Hlp.Scene.Flash(Hlp.i18n("id.str.friend.added"));
      Hlp.Request.DoFriendAppend(fId, 1);
    }
  }

  protected void SetAppendPlus() {
    // Rotation is the only visual difference between the two states: 0 degrees here and 45 in
    // SetAppendRemove.
    imageAppendBtn.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
  }

  protected void SetAppendRemove() {
    imageAppendBtn.transform.localRotation = Quaternion.AngleAxis(45f, Vector3.forward);
  }

  public void OnClickAppendButton() {
    FriendStatusToggle();
    Hlp.VFX.PlayButtonClickSound();
  }

  public virtual void OnClickItemButton() {
    // The controller is looked up before the window opens, and the profile view is initialised
    // only after opening.
    var controller = (ProfileBoxWindowController)Hlp.Windows.GetWindowController("id.window.profile.box");

    Hlp.Scene.OpenWindow("id.window.profile.box");
    Hlp.VFX.PlayButtonClickSound();

    ProProfileView view = controller.GetProfileView();
    view.Init(id, Constants.IRProfileEnemyPopup);
  }

  /// <summary>
  /// Initialises the profile view before switching content and leaves the back-link id as it was.
  /// </summary>
  public void OnClickItemInContent() {
    var generalController = (GeneralWindowController)Hlp.GetController("id.window.general");
    var controller = (ContentEnemyProfile)generalController.GetContent("id.content.enemy.profile");
    ProProfileView view = controller.GetProfileView();

    view.Init(id, Constants.IRProfileEnemyContent);
    Hlp.VFX.PlayButtonClickSound();
    generalController.SetContent("id.content.enemy.profile");
  }

  /// <summary>
  /// Sets the back link and switches content first, then initialises the profile view with this
  /// row's id.
  /// </summary>
  public void OnClickItemInContent(string backLinkContentId) {
    var generalController = (GeneralWindowController)Hlp.GetController("id.window.general");
    var controller = (ContentEnemyProfile)generalController.GetContent("id.content.enemy.profile");

    controller.SetBackContentId(backLinkContentId);
    generalController.SetContent("id.content.enemy.profile");

    ProProfileView view = controller.GetProfileView();

    Hlp.VFX.PlayButtonClickSound();

    view.Init(id, Constants.IRProfileEnemyContent);
  }
}
