/*
 * Window entities that each pair a window with its controller. OnOpen logs the window's title and
 * id, then calls the controller's setup hook: Init for most windows, OnShowControllerUI for login
 * and registration. OnClose only logs. An unassigned controller field makes OnOpen throw a
 * NullReferenceException after logging.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    // Кабинет Игрока
    public class AchievesWindowEntity : WindowEntity
    {
        public AchievesWindowController controller;
        /// <summary>
        /// Logs first, then hands setup to the controller.
        /// </summary>
        public override void OnOpen()
        {
            // title and id come from the WindowEntity base.
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Анкета
    public class ChecklistWindowEntity : WindowEntity
    {
        public ChecklistWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Друзья
    public class FriendsWindowEntity : WindowEntity
    {
        public FriendsWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Окно входа в кабинет игрока
    public class LoginWindowEntity : WindowEntity
    {
        public LoginWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // Login uses OnShowControllerUI instead of Init.
            this.controller.OnShowControllerUI();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Новая игра
    public class NewGameWindowEntity : WindowEntity
    {
        public NewGameWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Личные сообщения
    public class PrivateMessagesEntity : WindowEntity
    {
        public PrivateMessagesWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Окно регистрации игрока
    public class RegistrationWindowEntity : WindowEntity
    {
        public RegistrationWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // For registration this refreshes the locale selector.
            this.controller.OnShowControllerUI();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Окно вывода средств
    public class SellingWindowEntity : WindowEntity
    {
        public SellingWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // Prefills the payout amount from the session balance and fires the payout analytics
            // event.
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Настройки
    public class SettingsWindowEntity : WindowEntity
    {
        public SettingsWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // Returns to the main popup on every open.
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Магазин
    public class ShopWindowEntity : WindowEntity
    {
        public ShopWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // Restore button visibility is set on every open, the product lists only on the first.
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }

    // Платная подписка
    public class SubscriptionWindowEntity : WindowEntity
    {
        public SubscriptionWindowController controller;
        public override void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
            // Tables, products and avatar are filled only the first time.
            this.controller.Init();
        }

        public override void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }
    }
}
