/*
 * Fills one rating-table row from JSON and, on click, opens the enemy profile content inside the
 * general window for this row's user.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProRatingModel : ModelConcrete {
  public Text textUsername;
  public Text textPosition;
  public Text textCountryAge;
  public Text textRating;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    this.model = model;
    id = (int)model["id"];

    string country = Hlp.i18n((string)model["country_str"]);
    // Age is read as a float and truncated by the int cast, so 24.9 shows as 24. Rating is
    // floored, so 1532.7 shows as "1532".
    float age = (float)model["age"];

    textPosition.text = (string)model["virtual_position"];
    textCountryAge.text = UIStr.CountryAndAge(country, (int)age);
    textUsername.text = (string)model["username"];
    textRating.text = Mathf.FloorToInt((float)model["rating"]).ToString();
  }

  /// <summary>
  /// The back-link id is stored on the profile content before that content is shown. The profile
  /// view is initialised last, with this row's id and the content mode.
  /// </summary>
  public void OnClickItem(string backLinkContentId) {
    var generalController = (GeneralWindowController)Hlp.GetController("id.window.general");
    var controller = (ContentEnemyProfile)generalController.GetContent("id.content.enemy.profile");

    controller.SetBackContentId(backLinkContentId);
    generalController.SetContent("id.content.enemy.profile");

    Hlp.VFX.PlayButtonClickSound();

    ProProfileView view = controller.GetProfileView();

    view.Init(id, Constants.IRProfileEnemyContent);
  }
}
