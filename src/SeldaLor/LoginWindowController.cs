/*
 * Drives sign-in: the username and password form with its remembered values, anonymous login, and
 * Facebook and VKBridge social login. Every path ends with a request that has this window as
 * listener. A successful user.login.response therefore arrives in Receive, and OpenGeneralWindow
 * sets up the session before the general window is initialised. Social logins first exchange the
 * platform token with the server for a uid and then log in with that uid. The social block is
 * shown only when at least one social button under it is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenrelio;
using Fenrelio.Event;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class LoginWindowController : WindowController, IEventListener
    {
        public InputField fieldUsername;
        public InputField fieldPassword;
        public Toggle toggleRememberMe;
        public LocaleSelector localeSelector;

        public GameObject blockSocial;
        public GameObject blockSocialButtons;
        public Button btnSocFacebook;
        public Button btnSocVkontakte;
        public Button btnSocMailRu;

        public void OnShowControllerUI()
        {
            localeSelector.UpdateValue();
            SetupFacebook();
            SetupVK();
        }

        public override void InitWindow()
        {
            // A failure here is reported through DeveloperData and does not stop the window from
            // initialising.
            try
            {
                BioApplication.Instance();
            }
            catch (Exception e)
            {
                Hlp.Scene.DeveloperData(e.Message);
            }

            PreListenStartGame();

            // Saved values are restored only when the remember flag is 1; otherwise both fields
            // are emptied.
            var rememberChecked = PlayerPrefs.GetInt("remember", 0);
            if (rememberChecked == 1)
            {
                toggleRememberMe.isOn = true;
                fieldUsername.text = PlayerPrefs.GetString("lastUsername", string.Empty);
                fieldPassword.text = PlayerPrefs.GetString("lastPassword", string.Empty);
            }
            else
            {
                toggleRememberMe.isOn = false;
                fieldUsername.text = string.Empty;
                fieldPassword.text = string.Empty;
            }
        }

        public void PreListenStartGame()
        {
            Debug.Log("Start prelisten game!");
            Hlp.Callback.StartGameEvent();
        }

        public void ClickButtonLogin()
        {
            var errors = new List<string>();
            // Both fields are checked before anything is rendered, so an empty username and an
            // empty password are reported together in one error window.
            Errors.ValidateEmpty(fieldUsername.text, "id.error.description.client.login.username.empty", errors);
            Errors.ValidateEmpty(fieldPassword.text, "id.error.description.client.login.password.empty", errors);

            if (errors.Count > 0)
            {
                Errors.Render("id.error.title.login", errors);
                return;
            }

            try
            {
                // An exception thrown while sending the request goes to DeveloperData instead of
                // reaching the UI handler.
                Hlp.Request.DoLogin(this, fieldUsername.text, fieldPassword.text);
            }
            catch (Exception e)
            {
                Hlp.Scene.DeveloperData(e.Message);
            }

        }

        public void ClickButtonLoginAsAnonym()
        {
            Hlp.Request.DoLoginAnonym(this);
        }

        public void Receive(string action, JObject args)
        {
            if (action == "user.login.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.RunSafe(OpenGeneralWindow(args));
            }
        }

        public IEnumerator OpenGeneralWindow(JObject args)
        {
            var session = Hlp.Session;
            // Session.Init must run first, because the general window is initialised from the
            // session's gold and diamond counts.
            session.Init(args);

            Hlp.IAP.InitIAP(null);

            var windowController = (GeneralWindowController) Hlp.GetController("id.window.general");
            windowController.Init(session.GetGoldCount(), session.GetDiamondCount());
            // If the general window is inactive, it is opened and a login event is triggered. If
            // it is already active, the auto-connection event is triggered instead.
            if (!windowController.gameObject.activeInHierarchy)
            {
                OpenWindow("id.window.general");
                Hlp.Analytic.TriggerEventLogin();
            }
            else
            {
                var haveGame = (int) args["have_game"];
                // With have_game 0, gameplay still shown and a game session active, the view falls
                // back to id.content.game. If id.content.game is already current, it is refreshed
                // with OnShow.
                if (haveGame == 0 &&
                    windowController.GetCurrentContent() ==
                    windowController.GetContent("id.content.gameplay").gameObject &&
                    Hlp.Chess.IsGame())
                {
                    windowController.SetContent("id.content.game");
                }
                else if (windowController.GetCurrentContent() ==
                         windowController.GetContent("id.content.game").gameObject)
                {
                    windowController.GetContent("id.content.game").OnShow();
                }

                Hlp.Analytic.TriggerEventAutoConnection();
            }

            // The notifications run one frame later, after the window changes above.
            yield return null;

            InitEventBasedNotifies(args);
        }

        protected void InitEventBasedNotifies(JObject args)
        {
            // Each key is optional; a missing key or a value of zero or less produces no
            // notification.
            var goldTaskReward = args.Property("gold_added");
            var unreadChatPMCount = args.Property("msg_count");
            var unreadMissionCount = args.Property("mission_count");

            if (goldTaskReward != null && (int)goldTaskReward.Value > 0)
            {
                Hlp.Scene.Bonus((int)goldTaskReward.Value);
            }

            if (unreadChatPMCount != null && (int)unreadChatPMCount.Value > 0)
            {
                Hlp.Scene.AddUnreadChatPM((int)unreadChatPMCount.Value);
            }

            if (unreadMissionCount != null && (int)unreadMissionCount.Value > 0)
            {
                Hlp.Scene.AddUnreadMissions((int) unreadMissionCount.Value);
            }
        }

        public void OnToggleRemember()
        {
            PlayerPrefs.SetInt("remember", toggleRememberMe.isOn ? 1 : 0);
            // Unchecking also clears the stored username and password in the session, and Save
            // writes the preferences right away.
            if (!toggleRememberMe.isOn)
            {
                Hlp.Session.SetLastPassword(string.Empty);
                Hlp.Session.SetLastUsername(string.Empty);
            }
            PlayerPrefs.Save();
        }

        public void ClickLoginWithFacebook()
        {
            // A logged-in user gets a token refresh first. FBRefreshCallback falls back to the
            // login dialog if the user is no longer logged in.
            if (FB.IsLoggedIn)
            {
                FB.Mobile.RefreshCurrentAccessToken(FBRefreshCallback);
            }
            else
            {
                FBShowLoginDialog();
            }
        }

        private void FBShowLoginDialog()
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, FacebookAuthCallback);
        }

        private void FBRefreshCallback(IAccessTokenRefreshResult result)
        {
            if (FB.IsLoggedIn)
            {
                FBLoginOnServer();
            }
            else
            {
                FBShowLoginDialog();
            }
        }

        private void VKLoginOnServer(string token)
        {
            IEventListener loginListener = this;
            // The token is escaped with Uri.EscapeDataString before it goes into the query string.
            // Only a response without error leads to DoLoginSocial with the returned uid; any
            // other response causes no further action.
            Hlp.Json("https://game-server.example/api/oauth?platform=vkontakte&token=" + Uri.EscapeDataString(token),
                     delegate (JObject response)
                     {
                         if (Errors.Detect(response) == Constants.ECNone)
                         {
                             Hlp.Request.DoLoginSocial(loginListener, (string) response["uid"]);
                         }
                     }, null);
        }

        private void FBLoginOnServer()
        {
            var accessToken = AccessToken.CurrentAccessToken;
            var token = accessToken.TokenString;

            // Captured as IEventListener so the delegate can hand this window to DoLoginSocial,
            // and the login response reaches Receive.
            IEventListener loginListener = this;

            Hlp.Json("https://game-server.example/api/oauth?platform=facebook&token=" + Uri.EscapeDataString(token), delegate (JObject response)
                {
                    if (Errors.Detect(response) == Constants.ECNone)
                    {
                        Hlp.Request.DoLoginSocial(loginListener, (string) response["uid"]);
                    }
                }, null
                );
        }

        public void ClickLoginWithVK()
        {
            VKBridge.Auth(VKAuthSuccess, VKAuthError);
        }

        protected void VKAuthSuccess(string token)
        {
            VKLoginOnServer(token);
        }

        protected void VKAuthError()
        {
            Debug.Log("Error VK");
        }

        /// <summary>
        /// Success is judged by FB.IsLoggedIn, not by the fields of result; a cancel only writes a
        /// log line.
        /// </summary>
        protected void FacebookAuthCallback(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                FBLoginOnServer();
            }
            else
            {
                Debug.Log("User cancelled login");
            }
        }

        protected void SetupVK()
        {
            // The VK button becomes visible only once VKBridge reports that init is complete.
            VKBridge.Init(VKBridge.appId, VKInitComplete);
        }

        protected void SetupFacebook()
        {
            // FB.Init runs only once; an SDK that is already initialised goes straight to
            // FacebookReady.
            if (!FB.IsInitialized)
            {
                FB.Init(FacebookInitComplete);
            }
            else
            {
                FacebookReady();
            }
        }

        protected void VKInitComplete()
        {
            btnSocVkontakte.gameObject.SetActive(true);
            RefreshSocialBlock();
        }

        protected void FacebookInitComplete()
        {
            if (FB.IsInitialized)
            {
                FacebookReady();
            }
            else
            {
                FacebookFail();
            }
        }

        protected void FacebookReady()
        {
            // FB.ActivateApp is called each time Facebook becomes ready, which includes every
            // showing of this window once the SDK is initialised.
            FB.ActivateApp();
            btnSocFacebook.gameObject.SetActive(true);
            RefreshSocialBlock();
        }

        protected void FacebookFail()
        {
            btnSocFacebook.gameObject.SetActive(false);
            RefreshSocialBlock();
        }

        protected void RefreshSocialBlock()
        {
            // The loop returns on the first active child, so the block is hidden only when no
            // child button is active.
            foreach (Transform child in blockSocialButtons.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    blockSocial.gameObject.SetActive(true);
                    return;
                }
            }

            blockSocial.gameObject.SetActive(false);
        }
    }
}
