/*
 * Shows one online game row as two text lines built by UIStr from the JSON, and on click requests
 * the spectator view for the game id stored by Populate.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProOnlineGameModel : ModelConcrete {
  public Text textFirstLine;
  public Text textSecondLine;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    this.model = model;
    this.id = (int)model["id"];

    textFirstLine.text = UIStr.OnlineVersus(model);
    textSecondLine.text = UIStr.ReplayData(model);
  }

  public virtual void OnClickItemButton() {
    Hlp.Request.DoGetSpectatorView(Hlp.Callback, id);
    Hlp.VFX.PlayButtonClickSound();
  }
}
