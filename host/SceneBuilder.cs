// The game's scene, built in code as the Unity scene would hold it: one object per manager and one
// prefab per window. The public fields of their components (and of the views they hold) get blank
// objects of their types by reflection; what cannot be generic is in the tables at the top.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeldaLor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VelveLia;
using static SeldaLor.Constants;

namespace Host
{
    /// <summary>
    /// Builds the windows as inactive prefabs first, then the console and the managers. Every
    /// component added goes through Add, which fills its public fields from the tables or with new
    /// blank objects, recursing into the components it creates. Table keys are "Type.field" or a
    /// full path from the root type.
    /// </summary>
    public class SceneBuilder
    {
        // ---- The fills that cannot be generic ----

        /// <summary>Managers, awoken in this order before any window exists.</summary>
        static readonly Type[] Managers = { typeof(UnityMainThreadDispatcher), typeof(CallbackManager), typeof(RequestManager),
            typeof(SessionManager), typeof(LocalesManager), typeof(SpriteManager), typeof(ColorManager), typeof(VFXManager),
            typeof(CacheManager), typeof(AnalyticsManager), typeof(IAPManager), typeof(UIChessManager), typeof(WidgetsManager),
            typeof(WindowsManager), typeof(SceneManager) };

        /// <summary>Windows: id, entity, controller, dialog mode.</summary>
        static readonly (string id, Type entity, Type controller, bool dialog)[] Windows =
        {
            (IWLogin, typeof(LoginWindowEntity), typeof(LoginWindowController), false),
            (IWRegistration, typeof(RegistrationWindowEntity), typeof(RegistrationWindowController), false),
            (IWGeneral, typeof(WindowEntity), typeof(GeneralWindowController), false),
            (IWNewGame, typeof(NewGameWindowEntity), typeof(NewGameWindowController), false),
            (IWPopup, typeof(WindowEntity), typeof(PopupWindowController), true),
            (IWMoneyBonus, typeof(WindowEntity), typeof(PopupWindowController), true),
            (IWShopSuccess, typeof(WindowEntity), typeof(PopupWindowController), true),
            (IWConfirmAction, typeof(WindowEntity), typeof(ConfirmWindowController), true),
            (IWJoin, typeof(WindowEntity), typeof(JoinConfirmWindowController), true),
            (IWPromotion, typeof(WindowEntity), typeof(PromotionWindowController), true),
            (IWFinish, typeof(WindowEntity), typeof(FinishWindowController), false),
            (IWAutoEnter, typeof(WindowEntity), typeof(WindowController), true),
            (IWExitGame, typeof(WindowEntity), typeof(WindowController), true),
            (IWBattleActions, typeof(WindowEntity), typeof(WindowController), true),
            (IWReplayActions, typeof(WindowEntity), typeof(WindowController), true),
            (IWFeedback, typeof(WindowEntity), typeof(FeedbackWindowController), false),
            (IWSettings, typeof(SettingsWindowEntity), typeof(SettingsWindowController), false),
            (IWFriends, typeof(FriendsWindowEntity), typeof(FriendsWindowController), false),
            (IWProfileBox, typeof(WindowEntity), typeof(ProfileBoxWindowController), false),
            (IWProfileBoxMini, typeof(WindowEntity), typeof(ProfileBoxWindowController), false),
            (IWPrivateMessages, typeof(PrivateMessagesEntity), typeof(PrivateMessagesWindowController), false),
            (IWChat, typeof(WindowEntity), typeof(ChatWindowController), false),
            (IWShop, typeof(ShopWindowEntity), typeof(ShopWindowController), false),
            (IWSubscription, typeof(SubscriptionWindowEntity), typeof(SubscriptionWindowController), false),
            (IWSelling, typeof(SellingWindowEntity), typeof(SellingWindowController), false),
            (IWChecklist, typeof(ChecklistWindowEntity), typeof(ChecklistWindowController), false),
            (IWAchieves, typeof(AchievesWindowEntity), typeof(AchievesWindowController), false),
        };

        /// <summary>The general window's contents: id and the components of its panel (the first is the WindowContent).</summary>
        static readonly (string id, Type[] types)[] Contents =
        {
            (ICGame, new[] { typeof(ContentLobby) }), (ICGameplay, new[] { typeof(ContentGamePlay) }),
            (ICCommunity, new[] { typeof(ContentCommunity) }), (ICRatings, new[] { typeof(WindowContent), typeof(ProRatingsListView), typeof(ListStarter) }),
            (ICEnemyProfile, new[] { typeof(ContentEnemyProfile) }), (ICFriends, new[] { typeof(ContentFriends) }),
            (ICAllPlayers, new[] { typeof(ContentAllPlayers) }), (ICReplays, new[] { typeof(ContentReplays) }),
            (ICOnlineGames, new[] { typeof(WindowContent), typeof(ProOnlineGamesListView), typeof(ListStarter) }), (ICEditProfile, new[] { typeof(ContentEditProfile) }),
        };

        /// <summary>Views a window holds that no field names (found by the code that uses them).</summary>
        static readonly Dictionary<string, (string name, Type[] types)[]> Extras = new Dictionary<string, (string, Type[])[]>
        {
            // The child named "history" gets a cash list and a ListStarter, so the list loads its
            // first page each time the child is enabled.
            [IWSelling] = new[] { ("history", new[] { typeof(ProCashListView), typeof(ListStarter) }) },
        };

        /// <summary>Static captions (LocalizedLabel: the object's name is the translation key) per window.</summary>
        static readonly Dictionary<string, string[]> Labels = new Dictionary<string, string[]>
        {
            [IWLogin] = new[] { ETLogin }, [IWRegistration] = new[] { ETRegistration },
            [IWGeneral] = new[] { R_GOLD, R_EMERALDS }, [IWSubscription] = new[] { "id.str.bet", "id.str.bet.win", "id.str.bet.win.vip" },
        };

        /// <summary>
        /// Values by "Type.field" or by path ("Owner.field.field", "Owner.field[i].field"). A string or bool for a
        /// Text, InputField or Toggle field is its text or isOn.
        /// </summary>
        static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            ["SceneManager.rootWindowID"] = IWLogin,
            ["WindowController.contents"] = new WindowContent[0],
            ["WidgetsManager.prefabWidgets"] = new GameObject[0],
            ["TransferAnimator.speed"] = 640f,
            ["ShopWindowController.chamberOfGolds.type"] = MTGold,
            ["ShopWindowController.chamberOfDiamonds.type"] = MTDiamond,
            ["SubscriptionWindowController.chamberOfSubscriptions.type"] = MTSubscribe,
            ["NewGameWindowController.fieldMinTime"] = "5", ["NewGameWindowController.fieldMaxTime"] = "15",
            ["NewGameWindowController.fieldMinRating"] = "1000", ["NewGameWindowController.fieldMaxRating"] = "3000",
            ["NewGameWindowController.toggleGold"] = true,
            ["ColorManager.boardLight"] = new[] { new Color(0.93f, 0.93f, 0.82f), new Color(0.87f, 0.89f, 0.95f), new Color(0.96f, 0.87f, 0.70f), new Color(0.9f, 0.9f, 0.9f) },
            ["ColorManager.boardDark"] = new[] { new Color(0.46f, 0.59f, 0.34f), new Color(0.35f, 0.45f, 0.65f), new Color(0.71f, 0.53f, 0.39f), new Color(0.5f, 0.5f, 0.5f) },
            ["PromotionWindowController.pieces[0].code"] = UIPromotionCode.Queen, ["PromotionWindowController.pieces[1].code"] = UIPromotionCode.Rook,
            ["PromotionWindowController.pieces[2].code"] = UIPromotionCode.Bishop, ["PromotionWindowController.pieces[3].code"] = UIPromotionCode.Knight,
            ["PromotionWindowController.pieces[4].code"] = UIPromotionCode.King, ["PromotionWindowController.pieces[5].code"] = UIPromotionCode.Pawn,
        };

        /// <summary>Array sizes where the code indexes them (others: one per enum value for structs with an id, 6 sprites, else 2).</summary>
        static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
        {
            ["GeneralWindowController.footerItems"] = 5, ["PromotionWindowController.pieces"] = 6, ["ProRowView.columns"] = 3,
            ["ProBoardView.analyzeColors"] = 4, ["UIChessManager.themes"] = 2,
            ["SettingsWindowController.allBoardsColors"] = 4, ["SettingsWindowController.toggleColors"] = 4,
            ["SettingsWindowController.allBoardsFigures"] = 2, ["SettingsWindowController.toggleFigures"] = 2,
        };

        /// <summary>Element types of arrays of a base type.</summary>
        static readonly Dictionary<string, Type[]> Elements = new Dictionary<string, Type[]>
        {
            ["PrivateMessagesWindowController.tabLists"] = new[] { typeof(ProDialoguesListView), typeof(ProFriendsListView) },
        };

        /// <summary>GameObject fields that are prefabs or carry components ("prefab*" fields are prefabs too).</summary>
        static readonly Dictionary<string, (bool prefab, Type[] parts)> Objects = new Dictionary<string, (bool, Type[])>
        {
            // true makes a prefab named after the field, and false makes a child under Parent. The
            // listed parts go through Add, so their own fields are filled too. A field missing
            // from this table is a prefab only if its name starts with "prefab".
            ["SceneManager.boxFlashMsg"] = (true, new[] { typeof(FlashMessage) }),
            ["SceneManager.boxFlashPrivateMsg"] = (true, new[] { typeof(FlashPrivateMessage) }),
            ["SceneManager.goodsAnimator"] = (true, new[] { typeof(TransferAnimator) }),
            ["SceneManager.prefabListBadger"] = (true, new[] { typeof(Text) }),
            ["ProChamberView.prefab"] = (true, new[] { typeof(ProProductView) }),
            ["ProSpectatorsView.prefabItem"] = (true, new[] { typeof(ProSpectatorModel) }),
            ["ProTableView.prefabRow"] = (true, new[] { typeof(ProRowView) }),
            ["ProDeadPoolView.prefabCollectionItem"] = (true, new[] { typeof(Image) }),
            ["VFXManager.particleInstance"] = (false, new[] { typeof(ParticleSystem), typeof(UIParticleSystem) }),
            ["ProBoardView.arrowMove"] = (false, new[] { typeof(Image) }),
        };

        /// <summary>GameObject fields that are another field's object, as the scene wires them.</summary>
        static readonly Dictionary<string, string> Same = new Dictionary<string, string> { ["FinishWindowController.gameObjectRate"] = "gradeView" };

        /// <summary>Grid objects with their cells (an Image and a Button, a Text inside), as the scene lays them out.</summary>
        static readonly Dictionary<string, int> Cells = new Dictionary<string, int> { ["ProCalendarView.gameObjectDays"] = 49 };

        /// <summary>Fields placed under another field's object of the same component, as the scene nests them.</summary>
        static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
        {
            ["LoginWindowController.blockSocialButtons"] = "blockSocial", ["LoginWindowController.btnSocFacebook"] = "blockSocialButtons",
            ["LoginWindowController.btnSocVkontakte"] = "blockSocialButtons", ["LoginWindowController.btnSocMailRu"] = "blockSocialButtons",
            ["SceneManager.downloadBarText"] = "downloadBar", ["SceneManager.buttonTryConnectAgain"] = "connectionProblemsSection",
            ["GeneralWindowController.opponentSearchBarText"] = "opponentSerachBar",
            ["UniversalListView.buttonNext"] = "..", ["UniversalListView.buttonPrev"] = "..", ["UniversalListView.textPager"] = "..",
            ["SettingsWindowController.imageBoards"] = "mainPopup", ["SettingsWindowController.imageFigures"] = "mainPopup",
            ["SettingsWindowController.toggleSound"] = "mainPopup", ["SettingsWindowController.togglePromotion"] = "mainPopup",
            ["SettingsWindowController.toggleMoveClick"] = "mainPopup", ["SettingsWindowController.toggleMoveDragAndDrop"] = "mainPopup",
            ["SettingsWindowController.allBoardsColors"] = "boardsPopup", ["SettingsWindowController.toggleColors"] = "boardsPopup",
            ["SettingsWindowController.allBoardsFigures"] = "figuresPopup", ["SettingsWindowController.toggleFigures"] = "figuresPopup",
        };

        /// <summary>Objects hidden in the scene until the code shows them.</summary>
        static readonly HashSet<string> Hidden = new HashSet<string>
        {
            "SceneManager.connectionProblemsSection", "SceneManager.downloadBar", "LoginWindowController.btnSocFacebook",
            "LoginWindowController.btnSocVkontakte", "LoginWindowController.btnSocMailRu",
            "PromotionWindowController.pieces[4]", "PromotionWindowController.pieces[5]",
        };

        /// <summary>Toggle arrays that are one choice (a ToggleGroup in the scene).</summary>
        static readonly HashSet<string> Groups = new HashSet<string> { "SettingsWindowController.toggleColors", "SettingsWindowController.toggleFigures" };

        /// <summary>Components that read others on their own object.</summary>
        static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
        {
            [typeof(WebImage)] = new[] { typeof(Image) }, [typeof(LocaleSelector)] = new[] { typeof(Dropdown) },
            [typeof(LocalizedLabel)] = new[] { typeof(Text) }, [typeof(PromotionView)] = new[] { typeof(Image) },
            [typeof(ProSellItemModel)] = new[] { typeof(Image) }, [typeof(ProRowView)] = new[] { typeof(Image) },
            [typeof(DigitAnimator)] = new[] { typeof(Text) }, [typeof(UIChessPiece)] = new[] { typeof(Image) },
            [typeof(DeveloperBar)] = new[] { typeof(Animator) },
        };

        /// <summary>The row model of the item prefab of each list.</summary>
        static readonly Dictionary<Type, Type> Models = new Dictionary<Type, Type>
        {
            [typeof(ProRatingsListView)] = typeof(ProRatingModel), [typeof(ProReplaysListView)] = typeof(ProReplayModel),
            [typeof(ProOnlineGamesListView)] = typeof(ProOnlineGameModel), [typeof(ProFriendsListView)] = typeof(ProUserItemModel),
            [typeof(ProAllPlayersListView)] = typeof(ProUserItemModel), [typeof(ProDialoguesListView)] = typeof(ProUserDialogueMessageItemModel),
            [typeof(ProMessagesListView)] = typeof(ProMessageModel), [typeof(ProCashListView)] = typeof(ProSellItemModel),
            [typeof(AchievesWindowController)] = typeof(ProAchieveModel),
        };

        /// <summary>
        /// Add fills fields only up to depth 8, and MakeComponent creates nothing at depth 8 or
        /// deeper. Together with the chain of types already being filled, this ends cycles between
        /// views that refer to each other.
        /// </summary>
        const int MaxDepth = 8;
        /// <summary>
        /// Only types from this assembly have their fields filled. Fields declared elsewhere, such
        /// as on Unity's own base classes, are left alone.
        /// </summary>
        static readonly Assembly GameAssembly = typeof(SceneManager).Assembly;

        // ---- The scene ----

        /// <summary>The scene built last (the host and the tests look their objects up from it).</summary>
        public static SceneBuilder Current { get; private set; }

        /// <summary>The scene's root objects: the managers and the developer console.</summary>
        public readonly List<GameObject> Roots = new List<GameObject>();
        /// <summary>
        /// A per-scene copy, so the entries Build adds never change the static table a later build
        /// starts from.
        /// </summary>
        readonly Dictionary<string, object> values = new Dictionary<string, object>(Values);

        /// <summary>Builds the scene (call UnityEngine.Engine.Reset() first when one was built before).</summary>
        public static SceneBuilder Build(bool debugMode = false)
        {
            SceneBuilder s = new SceneBuilder();
            Current = s;
            // Windows are built first, because WindowsManager.prefabWindows is read from values
            // when that manager is filled.
            s.values["WindowsManager.prefabWindows"] = Windows.Select(w => s.BuildWindow(w.id, w.entity, w.controller, w.dialog)).ToArray();
            // The debug flag reaches SceneManager through the same table as the other preset
            // values.
            s.values["SceneManager.EnabledDebugMode"] = debugMode;
            // The console is built before the managers, so SceneManager.textDevMsg is already in
            // values when SceneManager is filled.
            GameObject console = s.BuildConsole();
            foreach (Type t in Managers)
            {
                GameObject go = new GameObject(t.Name);
                // Each manager is filled while inactive. As in Unity, its own code is expected to
                // run only once the object is activated.
                go.SetActive(false);
                // The path is the type's name, so keys such as "SceneManager.rootWindowID" match
                // by path. Each manager starts its own empty chain.
                s.Add(go, t, t.Name, 0, new List<Type>());
                s.Roots.Add(go);
            }
            s.Roots.Add(console);
            // Activation happens only after every root is filled: managers in the Managers order,
            // then the console.
            foreach (GameObject go in s.Roots)
            {
                go.SetActive(true);
            }
            return s;
        }

        /// <summary>The developer console: DeveloperBar (hidden by its Start unless in debug mode) and the packet log.</summary>
        GameObject BuildConsole()
        {
            GameObject console = new GameObject("DeveloperConsole");
            // Stays inactive until Build activates it together with the managers.
            console.SetActive(false);
            Add(Child(console, "DeveloperBar"), typeof(DeveloperBar), "DeveloperBar", 0, new List<Type>());
            // Placed in values, so SceneManager's field gets this Text rather than a new child.
            values["SceneManager.textDevMsg"] = Child(console, "textDevMsg").AddComponent<Text>();
            return console;
        }

        GameObject BuildWindow(string id, Type entity, Type controller, bool dialog)
        {
            GameObject go = Engine.CreatePrefab(id);
            // Windows stay inactive prefabs. Nothing here activates them.
            go.SetActive(false);
            var chain = new List<Type>();
            // The controller is added before the entity, and both share one chain.
            WindowController c = (WindowController)Add(go, controller, controller.Name, 0, chain);
            WindowEntity e = (WindowEntity)Add(go, entity, entity.Name, 0, chain);
            // Id and title are both the window id, which Inspector.Id reports back.
            e.id = e.title = id;
            e.enableDialogMode = dialog;
            if (id == IWGeneral)
            {
                // Replaces the empty contents array that the Values table gives every
                // WindowController. The general window is the only one with panels, and ICGame is
                // the one it starts with.
                c.contents = Contents.Select(x => BuildContent(go, x.id, x.types)).ToArray();
                c.defaultContentID = ICGame;
            }
            (string name, Type[] types)[] extras;
            if (Extras.TryGetValue(id, out extras))
            {
                foreach (var x in extras)
                {
                    GameObject child = Child(go, x.name);
                    foreach (Type t in x.types)
                    {
                        // Extras start at depth 1 with their own empty chain.
                        Add(child, t, t.Name, 1, new List<Type>());
                    }
                }
            }
            string[] keys;
            if (Labels.TryGetValue(id, out keys))
            {
                foreach (string key in keys)
                {
                    // The child's name is the translation key. The Text is added directly, before
                    // the label that reads it.
                    Child(go, key).AddComponent<Text>().gameObject.AddComponent<LocalizedLabel>();
                }
            }
            return go;
        }

        WindowContent BuildContent(GameObject window, string id, Type[] types)
        {
            GameObject go = Child(window, id);
            // Each panel starts hidden.
            go.SetActive(false);
            foreach (Type t in types)
            {
                Add(go, t, t.Name, 1, new List<Type>());
            }
            // GetComponent finds the entry's first type, which is a WindowContent or a subclass of
            // it.
            WindowContent c = go.GetComponent<WindowContent>();
            c.id = c.title = id;
            return c;
        }

        // ---- The generic fill ----

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the child's local transform as created instead of preserving its
            // world position.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>Adds a component (with the ones it reads beside it, and a dropdown's caption or a scroll view's content as Unity's UI has them) and fills its public fields.</summary>
        Component Add(GameObject go, Type type, string path, int depth, List<Type> chain)
        {
            // An existing component is reused. A companion or a second request for the same type
            // on one object does not add a duplicate, though its fields are filled again.
            Component c = go.GetComponent(type) ?? go.AddComponent(type);
            Type[] more;
            if (Companions.TryGetValue(type, out more))
            {
                // Companions go on the same object with the same path and depth before this
                // component's fields are filled. A LocalizedLabel, for example, gets its Text
                // beside it.
                foreach (Type m in more.Where(m => go.GetComponent(m) == null))
                {
                    Add(go, m, path, depth, chain);
                }
            }
            // These mirror Unity's default UI objects: a dropdown gets a child "Label" Text as its
            // caption, and a scroll view gets a child "Content" transform.
            if (c is Dropdown d && d.captionText == null)
            {
                d.captionText = Child(go, "Label").AddComponent<Text>();
            }
            else if (c is ScrollRect r && r.content == null)
            {
                r.content = (RectTransform)Child(go, "Content").transform;
            }
            if (type.Assembly == GameAssembly && depth <= MaxDepth)
            {
                // The chain is copied with this type appended, so sibling branches do not see each
                // other's types.
                Fill(c, path, depth, new List<Type>(chain) { type });
            }
            return c;
        }

        object Lookup<T>(Dictionary<string, T> table, Component c, string path, FieldInfo f)
        {
            T v;
            // Keys are tried from the most specific. First the full path, as in
            // "ShopWindowController.chamberOfGolds.type". Then the runtime type, and last the
            // declaring type, so "WindowController.contents" matches every subclass. Absence and a
            // stored null both give null.
            foreach (string key in new[] { path + "." + f.Name, c.GetType().Name + "." + f.Name, f.DeclaringType.Name + "." + f.Name })
            {
                if (table.TryGetValue(key, out v))
                {
                    return v;
                }
            }
            return null;
        }

        void Fill(Component c, string path, int depth, List<Type> chain)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Readonly fields and fields declared outside the game's assembly are never
                // touched.
                if (f.DeclaringType.Assembly != GameAssembly || f.IsInitOnly)
                {
                    continue;
                }
                Type t = f.FieldType;
                object current = f.GetValue(c), value = Lookup(values, c, path, f);
                string fieldPath = path + "." + f.Name;
                // A table value is applied when it already has the field's type, or when the field
                // is not a component. For enums it goes through ToObject, otherwise through
                // ChangeType. A string or bool meant for a Text, InputField or Toggle field falls
                // through to Preset below.
                if (value != null && (t.IsInstanceOfType(value) || !typeof(Component).IsAssignableFrom(t)))
                {
                    f.SetValue(c, t.IsEnum ? Enum.ToObject(t, value) : t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t));
                }
                else if (t == typeof(string))
                {
                    // String fields are never left null: an unset one becomes empty.
                    f.SetValue(c, current ?? string.Empty);
                }
                else if (current is Array a && a.Length > 0 || current != null && !(current is Array))
                {
                    continue;
                }
                else if (t == typeof(GameObject))
                {
                    f.SetValue(c, MakeObject(c, f, fieldPath, depth, chain));
                }
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    // A new or reused component goes under the object Parent picks, and as a
                    // prefab when its name starts with "prefab". Its string or bool preset is then
                    // applied.
                    Component made = MakeComponent(Parent(c, f, path), t, f.Name, fieldPath, depth, chain, IsPrefab(f.Name));
                    Preset(made, value);
                    f.SetValue(c, made);
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, MakeArray(c, f, fieldPath, depth, chain));
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
                {
                    // Any other Unity object type gets a blank asset, or null when none can be
                    // made.
                    f.SetValue(c, Asset(t));
                }
            }
        }

        static bool IsPrefab(string field)
        {
            // Matched without regard to case, so "prefabRow" and "PrefabItem" both count.
            return field.StartsWith("prefab", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The object a field's child goes under: the component's own, another field's (Parents table), or ".." its parent (a sibling).</summary>
        GameObject Parent(Component c, FieldInfo f, string path)
        {
            // Names another field of the same component. "LoginWindowController.btnSocFacebook"
            // goes under blockSocialButtons, which itself sits under blockSocial.
            string under = (string)Lookup(Parents, c, path, f);
            // ".." places the child beside the component's object, under that object's parent.
            if (under == ".." && c.transform.parent != null)
            {
                return c.transform.parent.gameObject;
            }
            object o = under == null ? null : c.GetType().GetField(under).GetValue(c);
            // A named field that is still null, or no entry at all, falls back to the component's
            // own object.
            return o is GameObject g ? g : o is Component oc ? oc.gameObject : c.gameObject;
        }

        /// <summary>A string or bool preset for a UI widget: its text or isOn.</summary>
        static void Preset(Component c, object value)
        {
            // Only string with Text or InputField, and bool with Toggle, have any effect. Any
            // other pair, null included, changes nothing.
            if (c is Text text && value is string s)
            {
                text.text = s;
            }
            else if (c is InputField input && value is string si)
            {
                input.text = si;
            }
            else if (c is Toggle toggle && value is bool b)
            {
                toggle.isOn = b;
            }
        }

        GameObject MakeObject(Component owner, FieldInfo f, string path, int depth, List<Type> chain)
        {
            // The owner's path: the field path without its last part.
            string at = path.Substring(0, path.LastIndexOf('.'));
            string same = (string)Lookup(Same, owner, at, f);
            if (same != null)
            {
                // The object of the other field's component, which must already be set by the time
                // this field is filled.
                return ((Component)owner.GetType().GetField(same).GetValue(owner)).gameObject;
            }
            object spec = Lookup(Objects, owner, at, f);
            // With no entry, the field is a prefab only if its name starts with "prefab", and it
            // carries no parts.
            var (prefab, parts) = spec == null ? (IsPrefab(f.Name), new Type[0]) : ((bool, Type[]))spec;
            GameObject go = prefab ? Engine.CreatePrefab(f.Name) : Child(Parent(owner, f, at), f.Name);
            foreach (Type t in parts)
            {
                // Parts are filled one level deeper than the owner.
                Add(go, t, path, depth + 1, chain);
            }
            // A boxed count or null both cast to int?, so fields without an entry get no cells.
            for (int i = 0; i < ((int?)Lookup(Cells, owner, at, f) ?? 0); i++)
            {
                // Each cell gets an Image, a Button and a child "text" with a Text, in the order
                // Cells describes.
                GameObject cell = Child(go, "cell" + i);
                cell.AddComponent<Image>();
                cell.AddComponent<Button>();
                Child(cell, "text").AddComponent<Text>();
            }
            // Matched by full path, so the same field reached by another path is not hidden.
            if (Hidden.Contains(path))
            {
                go.SetActive(false);
            }
            return go;
        }

        Component MakeComponent(GameObject owner, Type t, string name, string path, int depth, List<Type> chain, bool prefab)
        {
            if (t == typeof(ModelConcrete))
            {
                // The chain is walked from the innermost type, so the nearest enclosing list
                // decides. Under a ProRatingsListView the model is a ProRatingModel, and with no
                // list in the chain ModelConcrete itself is used. The model goes on the owner's
                // object, not on a child.
                Type model = chain.AsEnumerable().Reverse().Where(Models.ContainsKey).Select(x => Models[x]).FirstOrDefault() ?? t;
                return Add(owner, model, path, depth + 1, chain);
            }
            if (!prefab && t.Assembly == GameAssembly)
            {
                // A non-prefab game type already held by the owner or any of its ancestors is
                // reused rather than copied. A field of type X on a child of an object holding an
                // X gets that X.
                for (Transform p = owner.transform; p != null; p = p.parent)
                {
                    Component found = p.gameObject.GetComponent(t);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            // A type already being filled higher up the chain, or a field at the depth limit, is
            // left null.
            if (depth >= MaxDepth || chain.Contains(t))
            {
                return null;
            }
            GameObject go = prefab ? Engine.CreatePrefab(name) : Child(owner, name);
            if (Hidden.Contains(path))
            {
                go.SetActive(false);
            }
            // Transform-typed fields get the new object's own transform. Anything else is added
            // and filled one level deeper.
            return typeof(Transform).IsAssignableFrom(t) ? go.transform : Add(go, t, path, depth + 1, chain);
        }

        Array MakeArray(Component owner, FieldInfo f, string path, int depth, List<Type> chain)
        {
            Type e = f.FieldType.GetElementType();
            string at = path.Substring(0, path.LastIndexOf('.'));
            GameObject parent = Parent(owner, f, at);
            Type[] kinds = (Type[])Lookup(Elements, owner, at, f);
            // A struct's first enum field serves as its id.
            FieldInfo id = e.IsValueType ? e.GetFields().FirstOrDefault(x => x.FieldType.IsEnum) : null;
            object count = Lookup(Counts, owner, at, f);
            // The size comes from the Counts table first, then the number of element kinds, then
            // one per enum value for a struct with an id, then 6 for sprites, and otherwise 2.
            // PromotionWindowController.pieces therefore gets 6.
            int n = count != null ? (int)count : kinds != null ? kinds.Length : id != null ? Enum.GetValues(id.FieldType).Length : e == typeof(Sprite) ? 6 : 2;
            Array a = Array.CreateInstance(e, n);
            for (int i = 0; i < n; i++)
            {
                if (e == typeof(GameObject))
                {
                    // Element objects are named after the field with their index, such as
                    // "footerItems0".
                    a.SetValue(Child(parent, f.Name + i), i);
                }
                else if (typeof(Component).IsAssignableFrom(e))
                {
                    // Each element gets its own "[i]" path, so Hidden can hide
                    // "PromotionWindowController.pieces[4]" alone. An Elements entry gives each
                    // index its own type.
                    a.SetValue(MakeComponent(parent, kinds != null ? kinds[i] : e, f.Name + i, path + "[" + i + "]", depth, chain, false), i);
                }
                else if (e == typeof(Color))
                {
                    // A grey ramp from white downwards. With n = 4 the shades are 1, 0.8, 0.6 and
                    // 0.4.
                    a.SetValue(new Color(1f - 0.8f * i / n, 1f - 0.8f * i / n, 1f - 0.8f * i / n, 1f), i);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(e))
                {
                    a.SetValue(Asset(e), i);
                }
                else if (e.IsValueType && !e.IsPrimitive)
                {
                    // Structs other than primitives are filled by MakeStruct, and primitive
                    // elements keep their default.
                    a.SetValue(MakeStruct(e, i), i);
                }
            }
            if (e == typeof(Toggle) && Groups.Contains(path))
            {
                // The group lives on the owner's object and hears every toggle of the array, so
                // switching one on turns the rest off.
                ExclusiveToggles group = owner.gameObject.AddComponent<ExclusiveToggles>();
                group.toggles = (Toggle[])a;
                foreach (Toggle toggle in group.toggles)
                {
                    toggle.onValueChanged.AddListener(group.OnChanged);
                }
            }
            return a;
        }

        /// <summary>An inspector-filled struct: its enum id the i-th value, blank sprites, a plain colour, a name.</summary>
        static object MakeStruct(Type type, int i)
        {
            object o = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields())
            {
                Type t = f.FieldType;
                // Enum ids wrap: with 3 enum values, i = 4 takes the value at index 1. Strings
                // become the type's name plus i, colours white, and Sprite[] fields six blank
                // sprites. Other Unity objects get a blank asset.
                object v = t.IsEnum ? Enum.GetValues(t).GetValue(i % Enum.GetValues(t).Length)
                    : t == typeof(string) ? type.Name + i
                    : t == typeof(Color) ? (object)Color.white
                    : t == typeof(Sprite[]) ? Enumerable.Range(0, 6).Select(_ => new Sprite()).ToArray()
                    : typeof(UnityEngine.Object).IsAssignableFrom(t) ? Asset(t) : null;
                // Fields with no rule keep their default.
                if (v != null)
                {
                    f.SetValue(o, v);
                }
            }
            return o;
        }

        /// <summary>Blank art: a placeholder Sprite, AudioClip and the like.</summary>
        static object Asset(Type t)
        {
            // Abstract types and types without a parameterless constructor give null. A non-public
            // constructor is still used.
            return t.IsAbstract || t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) == null
                ? null : Activator.CreateInstance(t, true);
        }
    }
}
