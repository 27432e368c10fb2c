/*
 * Fills one spectator entry from a JSON object with a username, an avatar and a country flag,
 * loading both images through WebImage.SetImage.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class ProSpectatorModel : MonoBehaviour {
  public Text username;
  public SeldaLor.WebImage avatar;
  public SeldaLor.WebImage flag;

  public void Init(JObject data) {
    username.text = (string)data["username"];
    avatar.SetImage((string)data["avatar"]);
    flag.SetImage((string)data["country_flag"]);
  }
}
