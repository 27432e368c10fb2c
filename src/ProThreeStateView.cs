/*
 * Shows one of three child objects, for a waiting, applied or cancelled state.
 */
using UnityEngine;

public class ProThreeStateView : MonoBehaviour {

    public GameObject stateWaiting;
    public GameObject stateApply;
    public GameObject stateCancel;

    public const int STATE_WAIT = 0;
    public const int STATE_APPLY = 1;
    public const int STATE_CANCEL = 2;

    protected GameObject[] States
    {
        get
        {
            // The order matches the STATE_ constants, which ActivateState uses as indices; a new
            // array is built on each access.
            return new GameObject[3] { stateWaiting, stateApply, stateCancel };
        }
    }

    public void Init() {
        DoWait();
    }

    /// <summary>
    /// A value outside 0..2 deactivates all three objects.
    /// </summary>
    protected void ActivateState(int state)
    {
        for (int i = 0; i < States.Length; i++)
        {
            if (i == state)
            {
                States[i].SetActive(true);
            }
            else
            {
                States[i].SetActive(false);
            }
        }
    }

    public void DoWait()
    {
        ActivateState(STATE_WAIT);
    }

    public void DoApply()
    {
        ActivateState(STATE_APPLY);
    }

    public void DoCancel()
    {
        ActivateState(STATE_CANCEL);
    }

}
