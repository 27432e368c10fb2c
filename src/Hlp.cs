/*
 * Gives static shortcuts to the game's singleton managers, plus small helpers built on them:
 * sprite and color lookup, localized and plural strings, chess piece sprites, JSON downloads,
 * dropdown id mapping and platform checks. Each accessor reads the manager's Instance at the
 * moment it is called, so nothing is cached in this class. JSON loads run as coroutines started
 * through the scene manager's RunSafe, and they report back through the optional callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ChessDotNet;
using SeldaLor;
using VelveLia;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

internal class Hlp {
    public static CacheManager Cache {
        get { return CacheManager.Instance; }
    }

    public static UIChessManager Chess {
        get { return UIChessManager.Instance; }
    }

    public static IAPManager IAP {
        get { return IAPManager.Instance;  }
    }

    public static AnalyticsManager Analytic {
        get { return AnalyticsManager.Instance; }
    }

    public static CallbackManager Callback {
        get { return CallbackManager.Instance; }
    }

    public static SessionManager Session {
        get { return SessionManager.Instance; }
    }

    public static LocalesManager Locales {
        get { return LocalesManager.Instance; }
    }

    public static SpriteManager Sprites {
        get { return SpriteManager.Instance; }
    }

    public static ColorManager Colors {
        get { return ColorManager.Instance; }
    }

    public static WindowsManager Windows {
        get { return WindowsManager.Instance; }
    }

    public static SceneManager Scene {
        get { return SceneManager.Instance; }
    }

    public static VFXManager VFX {
        get { return VFXManager.Instance; }
    }

    public static RequestManager Request {
        get { return RequestManager.Instance; }
    }

    /// <summary>
    /// Unlike the other accessors, this one calls an Instance() method instead of reading a
    /// property.
    /// </summary>
    public static Fenrelio.BioApplication BioApp {
        get { return Fenrelio.BioApplication.Instance(); }
    }

    public static void RunSafe(IEnumerator enumerator) {
        Scene.RunSafe(enumerator);
    }

    public static WindowController GetController(string id) {
        return Windows.GetWindowController(id);
    }

    public static UnityEngine.Sprite Sprite(SpriteName id) {
        return Sprites.GetSprite(id);
    }

    public static UnityEngine.Color Color(ColorName id) {
        return Colors.GetColor(id);
    }

    /// <summary>
    /// Builds five keys from the resource and leaves LocalesManager.Plural to pick one for count.
    /// For example, id.str_5.year gives id.str_5.year.0 through id.str_5.year.4.
    /// </summary>
    public static string Plural(int count, string resource) {
        int formsCount = 5;
        string[] forms = new string[formsCount];
        for (int i = 0; i < formsCount; i++) {
            forms[i] = resource + "." + i.ToString();
        }
        return Locales.Plural(count, forms);
    }

    public static string i18n(string id, string token) {
        return Locales.i18n(id, token);
    }

    public static string i18n(string id, string[] tokens = null) {
        return Locales.i18n(id, tokens);
    }

    /// <summary>
    /// Indexes the side's sprite array by the ChessMap numeric value, so the array order has to
    /// follow the enum order.
    /// </summary>
    public static UnityEngine.Sprite Figure(ChessMap figure, Player side) {
        UnityEngine.Sprite[] figures = Chess.GetFigures(side);
        return figures[(int)figure];
    }

    /// <summary>
    /// Any promotion code without a case below keeps the starting value ChessMap.Pawn and gets the
    /// pawn sprite.
    /// </summary>
    public static UnityEngine.Sprite Figure(UIPromotionCode figure, Player side) {
        ChessMap map = ChessMap.Pawn;
        switch (figure) {
            case UIPromotionCode.Rook:
                map = ChessMap.Rook;
                break;
            case UIPromotionCode.Bishop:
                map = ChessMap.Bishop;
                break;
            case UIPromotionCode.Knight:
                map = ChessMap.Knight;
                break;
            case UIPromotionCode.Queen:
                map = ChessMap.Queen;
                break;
            case UIPromotionCode.King:
                map = ChessMap.King;
                break;
        }
        return Figure(map, side);
    }

    public static void Json(string url, Action<JObject> onSuccess = null, Action<string> onError = null) {
        RunSafe(LoadJsonData(url, onSuccess, onError));
    }

    /// <summary>
    /// Waits for the WWW download. A null or empty error means success: the text is parsed into a
    /// JObject and handed to onSuccess. Otherwise the error text goes to onError. Either callback
    /// may be null.
    /// </summary>
    protected static IEnumerator LoadJsonData(string url, Action<JObject> onSuccess, Action<string> onError) {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            JObject data = JsonConvert.DeserializeObject<JObject>(www.text);
            if (onSuccess != null)
                onSuccess(data);
        }
        else if (onError != null) {
            onError(www.error);
        }
        // Dispose runs after either branch, once the result or error has been handed on.
        www.Dispose();
    }

    /// <summary>
    /// Returns the position of the first DDOptionIdent whose id matches, skipping options of other
    /// types. When nothing matches it returns 0, which looks the same as a match at the first
    /// position.
    /// </summary>
    public static int SelectIndex(List<Dropdown.OptionData> options, int id) {
        for (int i = 0; i < options.Count; i++) {
            DDOptionIdent option = options[i] as DDOptionIdent;
            if (option == null)
                continue;
            if (option.id == id)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Reads the option at the dropdown's current value. A plain OptionData that is not a
    /// DDOptionIdent yields 0.
    /// </summary>
    public static int SelectId(Dropdown list) {
        DDOptionIdent option = list.options[list.value] as DDOptionIdent;
        if (option == null)
            return 0;
        return option.id;
    }

    public static DateTime GetZoned(DateTime dateTime) {
        return dateTime;
    }

    public static bool GeneralContentEquals(string contentId) {
        // The direct cast throws if the controller registered under IWGeneral is not a
        // GeneralWindowController. The comparison is by GameObject reference, so it is true only
        // when the current content is that very object.
        GeneralWindowController controller = (GeneralWindowController)GetController(Constants.IWGeneral);
        return controller.GetCurrentContent() == controller.GetContent(contentId).gameObject;
    }

    public static bool IsIos() {
        // Also returns true on the macOS standalone player, not only on iPhone.
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
    }

    public static bool IsWindowsPhone() {
        return Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86;
    }

    public static bool IsAndroid() {
        return Application.platform == RuntimePlatform.Android;
    }
}
