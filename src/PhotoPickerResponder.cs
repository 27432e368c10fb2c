/*
 * Receives the picker plugin's notifications, each with one string argument, logs them and
 * forwards them to the callbacks set by SetCallbacks, skipping any left null. An upload start also
 * shows Hlp.Scene's download bar with a localized caption, and success or failure hides it after
 * the callback runs.
 */
using UnityEngine;
using System;

public class PhotoPickerResponder : MonoBehaviour
{
	private Action pluginInitAction = null;
	private Action uploadStartAction = null;
	private Action<string> uploadSuccessAction = null;
	private Action<string> uploadFailAction = null;

	/// <summary>
	/// Each call replaces all four callbacks, so a null argument removes the earlier one.
	/// </summary>
	public void SetCallbacks(Action initAction, Action startAction, Action<string> successAction, Action<string> failAction) {
		pluginInitAction = initAction;
		uploadStartAction = startAction;
		uploadSuccessAction = successAction;
		uploadFailAction = failAction;
	}

	public void Init(string msg)
	{
        Debug.Log("PhotoPicker.Init:" + msg);
		if (pluginInitAction != null) {
			pluginInitAction();
		}
	}

	public void UploadStart(string msg)
	{
        Debug.Log("PhotoPicker.UploadStart:" + msg);
		if (uploadStartAction != null) {
			uploadStartAction();
		}

        Hlp.Scene.ShowDownloadBar(Hlp.i18n("id.str.image.upload"));
	}


	public void UploadSuccess(string path)
	{
        Debug.Log("PhotoPicker.UploadSuccess:" + path);
		if (uploadSuccessAction != null) {
			uploadSuccessAction(path);
		}

        Hlp.Scene.HideDownloadBar();
	}

	public void UploadFail(string reason)
	{
        Debug.Log("PhotoPicker.UploadFail:" + reason);
		if (uploadFailAction != null) {
			uploadFailAction(reason);
		}

        Hlp.Scene.HideDownloadBar();
	}
}
