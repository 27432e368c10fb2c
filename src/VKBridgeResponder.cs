/*
 * Holds the callbacks VKBridge registers and runs them when its init or auth method receives a
 * string message. Each setter replaces the earlier callbacks, and a null callback is skipped.
 */
using System;
using UnityEngine;

public class VKBridgeResponder : MonoBehaviour
{
  private Action initAction;
  private Action authFailAction;
  private Action<string> authSuccessAction;

  public void SetInitCallback(Action initAction)
  {
    this.initAction = initAction;
  }

  public void SetAuthCallbacks(Action failAction, Action<string> successAction)
  {
    this.authFailAction = failAction;
    this.authSuccessAction = successAction;
  }

  public void init(string msg)
  {
    Debug.Log(msg);
    if (this.initAction != null)
    {
      this.initAction();
    }
  }

  public void auth(string msg)
  {
    Debug.Log(msg);
    // Exactly "fail" runs the fail callback, and any other text goes to the success callback.
    if (msg.Equals("fail"))
    {
      if (this.authFailAction != null)
      {
        this.authFailAction();
      }
    }
    else if (this.authSuccessAction != null)
    {
      this.authSuccessAction(msg);
    }
  }
}
