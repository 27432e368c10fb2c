/*
 * Shows one replay row as two UIStr-built lines and, on click, plays the click sound and requests
 * replay info for the id stored by Populate.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProReplayModel : ModelConcrete {
  public Text textFirstLine;
  public Text textSecondLine;
  protected JObject model;
  protected int id;

  public override void Populate(JObject model) {
    this.model = model;
    this.id = (int)model["id"];

    textFirstLine.text = UIStr.ReplayVersus(model);
    textSecondLine.text = UIStr.ReplayData(model);
  }

  public virtual void OnClickItemButton() {
    Hlp.VFX.PlayButtonClickSound();
    Hlp.Request.DoGetReplayInfo(Hlp.Callback, id);
  }
}
