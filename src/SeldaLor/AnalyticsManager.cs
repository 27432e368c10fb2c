/*
 * Singleton that sends custom Unity Analytics events. The shop, subscription and payout triggers
 * send only for a logged-in session, each with the same payload built from session and locale
 * data. SetDemosData reports the session user's gender and username to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace SeldaLor {
  public class AnalyticsManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake. A second instance logs an error and then replaces the first, so Instance
    /// points to the last component that woke.
    /// </summary>
    public static AnalyticsManager Instance;

    /// <summary>
    /// These strings are the event names passed to Analytics.CustomEvent.
    /// </summary>
    public const string EventUserLogin = "user.login";
    public const string EventUserLogout = "user.logout";
    public const string EventUserAutoConnection = "user.autologin";
    public const string EventShopOpen = "shop.open";
    public const string EventSubscriptionOpen = "subscription.open";
    public const string EventPayoutOpen = "payout.open";
    public const string EventWindowShow = "window.show";

    void Awake() {
      if (Instance != null) {
        Debuger.LogError("Multiple instances of AnalyticsManager!");
      }
      Instance = this;
    }

    protected void SetDemosData() {
      // Both branches assign, so any session for which IsMale is false is reported as Female.
      Gender g = Gender.Unknown;

      if (Hlp.Session.IsMale()) {
        g = Gender.Male;
      } else {
        g = Gender.Female;
      }

      Analytics.SetUserGender(g);
      Analytics.SetUserId(Hlp.Session.GetUsername());
    }

    public void TriggerEventLogin() {
    }

    public void TriggerEventAutoConnection() {
    }

    public void TriggerEventLogout(bool isManual) {
    }

    public void TriggerEventWindowShow(string window) {
    }

    public void TriggerEventShopOpen() {
      // Returns without sending anything when no session is logged in.
      if (!Hlp.Session.IsLogin()) {
        return;
      }

      // Gold and emerald counts go in as strings, while is_vip stays a bool.
      Dictionary<string, object> dict = new Dictionary<string, object>() { 
          { "username", Hlp.Session.GetUsername() },
          { "golds", Hlp.Session.GetGoldCount().ToString() },
          { "emeralds", Hlp.Session.GetDiamondCount().ToString() },
          { "country", Hlp.Session.GetCountryName() },
          { "locale", Hlp.Locales.GetLocale() },
          { "is_vip", Hlp.Session.IsVIP() }
      };

      Analytics.CustomEvent(EventShopOpen, dict);
    }

    public void TriggerEventSubscriptionOpen() {
      // Same login guard and payload as the shop event, sent under the subscription event name.
      if (!Hlp.Session.IsLogin()) {
        return;
      }

      Dictionary<string, object> dict = new Dictionary<string, object>() { 
          { "username", Hlp.Session.GetUsername() },
          { "golds", Hlp.Session.GetGoldCount().ToString() },
          { "emeralds", Hlp.Session.GetDiamondCount().ToString() },
          { "country", Hlp.Session.GetCountryName() },
          { "locale", Hlp.Locales.GetLocale() },
          { "is_vip", Hlp.Session.IsVIP() }
      };

      Analytics.CustomEvent(EventSubscriptionOpen, dict);
    }

    public void TriggerEventPayoutOpen() {
      // Same login guard and payload again, sent under the payout event name.
      if (!Hlp.Session.IsLogin()) {
        return;
      }

      Dictionary<string, object> dict = new Dictionary<string, object>() { 
          { "username", Hlp.Session.GetUsername() },
          { "golds", Hlp.Session.GetGoldCount().ToString() },
          { "emeralds", Hlp.Session.GetDiamondCount().ToString() },
          { "country", Hlp.Session.GetCountryName() },
          { "locale", Hlp.Locales.GetLocale() },
          { "is_vip", Hlp.Session.IsVIP() }
      };

      Analytics.CustomEvent(EventPayoutOpen, dict);
    }
  }
}
