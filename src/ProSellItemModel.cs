/*
 * Fills a sale-history row with the amount, money amount, creation text and a localized status,
 * then tints the row's own Image by that status.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProSellItemModel : ModelConcrete {
  public Text textCount;
  public Text textProfit;
  public Text textDate;
  public Text textStatus;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    this.model = model;

    int status = (int)model["status"];

    textCount.text = (string)model["amount"];
    textProfit.text = (string)model["money_amount"];
    textDate.text = (string)model["created"];
    // The status label key is built from the number, so status 3 looks up "id.str_5.status.3".
    textStatus.text = Hlp.i18n("id.str_5.status." + status.ToString());

    Colorize(status);
  }

  /// <summary>
  /// Statuses 0 to 4 map to the New, Proccess, Accepted, Success and Fail colors, and any other
  /// value keeps the current color. The Image must be on this same GameObject.
  /// </summary>
  protected void Colorize (int status) {
    Image image = GetComponent<Image>();

    if (status == 0) {
      image.color = Hlp.Color(ColorName.HistoryNew);
    } else if (status == 1) {
      image.color = Hlp.Color(ColorName.HistoryProccess);
    } else if (status == 2) {
      image.color = Hlp.Color(ColorName.HistoryAccepted);
    } else if (status == 3) {
      image.color = Hlp.Color(ColorName.HistorySuccess);
    } else if (status == 4) {
      image.color = Hlp.Color(ColorName.HistoryFail);
    }
  }
}
