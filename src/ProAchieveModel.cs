/*
 * Fills one achievement row from a JSON object: a "done/total" counter with a matching progress
 * bar, a translated title, a countdown on the date text, an award and a web-loaded icon. The award
 * is shown either as an amount with a gold or emerald sprite or as plain text. The countdown is a
 * MissionSecondsTimer component added to textDate's GameObject and given this item. DateChanged
 * and DateEndUp write the remaining time or the end notice into that text.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class ProAchieveModel : ModelConcrete {
  public SeldaLor.WebImage webImageIcon;
  public Text textTitle;
  public Text textDate;
  public Text textCounter;
  public SeldaLor.ProgressBar progress;
  public Text textAwardString;
  public Image imageAwardIcon;
  public Text textAwardValue;
  public GameObject boxAwardString;
  public GameObject boxAwardIcon;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    // Both award boxes are hidden first, so a bonus_type matching none of the three constants
    // leaves no award visible, even on an item populated before.
    boxAwardIcon.SetActive(false);
    boxAwardString.SetActive(false);

    this.model = model;

    id = (int)model["id"];
    int cntUser = (int)model["user_count"];
    int cntMission = (int)model["mission_count"];
    string name = (string)model["name"];
    long leftTime = (long)model["time_left"];
    int bonusType = (int)model["bonus_type"];
    int bonusAmount = (int)model["bonus_amount"];

    // For example, user_count 3 and mission_count 5 give the text "3/5" and a bar value of 0.6.
    textCounter.text = cntUser.ToString() + "/" + cntMission.ToString();
    textTitle.text = Hlp.i18n(name);

    // A mission_count of 0 shows an empty bar.
    progress.SetProgressValue(cntMission > 0 ? (float)cntUser / cntMission : 0f);
    progress.HardDisable();

    AddMissionTimer(leftTime);
    DetermineBonus(bonusType, bonusAmount);
    webImageIcon.SetImage((string)model["image"]);
  }

  protected void AddMissionTimer(long timeLeft) {
    // The timer of an earlier Populate of this item goes, so one timer writes textDate.
    MissionSecondsTimer old = textDate.gameObject.GetComponent<MissionSecondsTimer>();
    if (old != null) {
      Destroy(old);
    }
    MissionSecondsTimer timer = textDate.gameObject.AddComponent<MissionSecondsTimer>();

    timer.Init(this, timeLeft);
  }

  protected void DetermineBonus(int bonusType, int bonusAmount) {
    // Gold and diamond awards use the icon box with the bare amount, while experience uses the
    // text box, for example 50 becoming "50 XP".
    if (bonusType == SeldaLor.Constants.MTGold) {
      SetAward(bonusAmount.ToString(), Hlp.Sprite(SeldaLor.SpriteName.IconGoldMini));
    } else if (bonusType == SeldaLor.Constants.MTDiamond) {
      SetAward(bonusAmount.ToString(), Hlp.Sprite(SeldaLor.SpriteName.IconEmeraldMini));
    } else if (bonusType == SeldaLor.Constants.MTExpirience) {
      SetAward(bonusAmount.ToString() + " XP");
    }
  }

  protected void SetAward(string text) {
    boxAwardIcon.SetActive(false);
    boxAwardString.SetActive(true);

    textAwardString.text = text;
  }

  /// <summary>
  /// SetNativeSize resizes the image to the sprite's own pixel size, so the gold and emerald icons
  /// each keep their size.
  /// </summary>
  protected void SetAward(string value, Sprite sprite) {
    boxAwardIcon.SetActive(true);
    boxAwardString.SetActive(false);

    textAwardValue.text = value;
    imageAwardIcon.sprite = sprite;

    imageAwardIcon.SetNativeSize();
  }

  /// <summary>
  /// Replaces the countdown with the localized end string and switches the text to the Cancel
  /// color.
  /// </summary>
  public void DateEndUp() {
    textDate.text = Hlp.i18n("id.str.mission.end");
    textDate.color = Hlp.Color(SeldaLor.ColorName.Cancel);
  }

  /// <summary>
  /// The value is formatted by UIStr.TimeLeft.
  /// </summary>
  public void DateChanged(long mills) {
    textDate.text = UIStr.TimeLeft(mills);
  }

  public void OnClickItem() { }
}
