/*
 * Bridges Unity to a Java VK plugin on Android. Init creates one persistent responder GameObject
 * and gives the Java plugin the numeric app id plus that object's name. Auth stores its callbacks
 * on the responder before calling the Java instance, so Init must run first.
 */
using System;
using UnityEngine;

public class VKBridge
{
    public static string appId = "YOUR_VK_APP_ID";

    public static GameObject target;
    public static VKBridgeResponder targetResponder;
    public static AndroidJavaClass _javaVkClass;
    public static AndroidJavaObject javaVkInstance
    {
        get
        {
            // Reads the Java static "instance" field on every access, so _javaVkClass must already
            // have been set by Init.
            return _javaVkClass.GetStatic<AndroidJavaObject>("instance");
        }
    }

    public static void Init(string appId, Action onSuccess = null)
    {
        if (target == null)
        {
            target = new GameObject("UnityVkontakteSDKPlugin");
            targetResponder = target.AddComponent<VKBridgeResponder>();
            targetResponder.SetInitCallback(onSuccess);
            UnityEngine.Object.DontDestroyOnLoad(target);
        }
        else
        {
            targetResponder.SetInitCallback(onSuccess);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (_javaVkClass == null)
            {
                _javaVkClass = new AndroidJavaClass("com.redgames.vkunityplugin.VKPlugin");
            }
            // int.Parse throws FormatException for an id that is not a whole number.
            int id = int.Parse(appId);
            // The second argument repeats the GameObject name used above, so both must be changed
            // together.
            _javaVkClass.CallStatic("start", new object[2] { id, "UnityVkontakteSDKPlugin" });
        }
    }

    public static void Auth(Action<string> onSuccess, Action onError = null)
    {
        targetResponder.SetAuthCallbacks(onError, onSuccess);
        if (Application.platform == RuntimePlatform.Android)
        {
            javaVkInstance.Call("auth", new object[0]);
        }
    }
}
