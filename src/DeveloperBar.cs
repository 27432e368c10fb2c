/*
 * A debug console bar. Exact command strings trigger local test effects, or they are fed to the
 * callback manager as if they were server responses. Any other text is sent to the network
 * unchanged. The bar runs only while debug mode is on.
 */
using UnityEngine;
using UnityEngine.UI;
using ChessDotNet;
using VelveLia;
using System;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class DeveloperBar : MonoBehaviour {
    Animator anim;
    bool toggleBtn = true;
    public InputField inputField;

    void Start () {
        // When debug mode is off, the whole parent object is hidden and Start returns before the
        // Animator is fetched.
        if(!Hlp.Scene.EnabledDebugMode) {
            transform.parent.gameObject.SetActive(false);
            return;
        }
        anim = GetComponent<Animator>();
    }

    public void SendButtonClick() {
        var value = inputField.text;
        // Commands must match the whole input exactly, so extra spaces or different letter case
        // fall through to the raw network send at the end.
        if(value == "test.pm") {
            Hlp.Scene.AddUnreadChatPM(null);
        }
        else if(value == "test.gold") {
            JObject data = new JObject();
            data["command"] = "user.transfer";
            data["amount"] = -100;
            data["amount_type"] = Constants.MTGold;
            // The fake payload goes straight to Callback.Receive, so handlers see a -100 gold
            // transfer as a normal response with no server round trip.
            Hlp.Callback.Receive("user.transfer.response", data);
        }
        else if(value == "test.diamond") {
            JObject data = new JObject();
            data["command"] = "user.transfer";
            data["amount"] = 100;
            data["amount_type"] = Constants.MTDiamond;
            Hlp.Callback.Receive("user.transfer.response", data);
        }
        else if(value.Equals("exit")) {
            JObject data = new JObject();
            data["command"] = "user.exit";
            Hlp.Callback.Receive("user.exit", data);
        }
        else if (value.Equals("bonus")) {
            Hlp.Scene.Bonus(25);
        }
        else if (value.Equals("particle")) {
            Debug.Log("PARTICLE");
            Hlp.VFX.EmitCoinsFromBottomToHUD();
        } 
        else if (value.Equals("emerald")) {
            Debug.Log("PARTICLE");
            Hlp.VFX.EmitEmeraldsFromBottomToHUD();
        }
        else {
            Hlp.BioApp.GetNetwork().SendPlain(value);
        }
    }

    public void ConsoleToggleClick() {
        // toggleBtn starts true, so the first click sends false to the animator's DownOrTop
        // parameter.
        toggleBtn = !toggleBtn;
        anim.SetBool("DownOrTop", toggleBtn);
    }
}
