/*
 * Starts the Android photo picker and upload. SelectPhoto stores the token and calls Init. The
 * first time, Init creates one persistent GameObject with a PhotoPickerResponder; afterwards it
 * only replaces the responder's callbacks. On Android it then loads the Java plugin class once and
 * calls its static init with the object's name. When the responder's Init fires, PluginInitialized
 * asks the Java instance to select a photo with the stored token.
 */
using UnityEngine;
using System;

public class PhotoPickerBridge
{
    public static GameObject target = null;
    public static PhotoPickerResponder targetResponder = null;
    public static string token;
    public static AndroidJavaClass _javaClass;

    public PhotoPickerBridge() {
    }

    public static AndroidJavaObject javaInstance
    {
        get { return _javaClass.GetStatic<AndroidJavaObject>("instance"); }
    }

    protected static void Init(System.Action pluginInit, System.Action uploadStart, System.Action<string> uploadSuccess, System.Action<string> uploadFail)
    {
        // The object survives scene loads through DontDestroyOnLoad, so later calls reuse it
        // instead of making another.
        if (target == null)
        {
            target = new GameObject("UnityPhotoPickerSDKPlugin");
            targetResponder = target.AddComponent<PhotoPickerResponder>();

            targetResponder.SetCallbacks(pluginInit, uploadStart, uploadSuccess, uploadFail);

            GameObject.DontDestroyOnLoad(target);
        }
        else
        {
            targetResponder.SetCallbacks(pluginInit, uploadStart, uploadSuccess, uploadFail);
        }

        // On other platforms only the callbacks are stored and no picker is opened.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_javaClass == null)
            {
                _javaClass = new AndroidJavaClass("com.redgames.photopickplugin.PickerPlugin");
            }
            _javaClass.CallStatic("init", "UnityPhotoPickerSDKPlugin", "https://game-server.example/api/upload");
        }
    }

    protected static void PluginInitialized()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            javaInstance.Call("selectPhoto", PhotoPickerBridge.token);
        }
    }

    public static void SelectPhoto(string secretToken, System.Action<string> uploadSuccess, System.Action<string> uploadFail = null, System.Action uploadStart = null) {
        PhotoPickerBridge.token = secretToken;
        PhotoPickerBridge.Init(PluginInitialized, uploadStart, uploadSuccess, uploadFail);
    }
}
