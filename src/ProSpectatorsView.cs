/*
 * Slide-out panel listing up to topNum spectators of a game. Adding an array clears the list
 * first, and once the list is full each further item reuses the oldest child by moving it to the
 * end. Open and Close slide the panel between an on-screen position and an off-screen-left
 * position computed in Start. Both are ignored while a slide is running, and isClosed changes only
 * when a slide ends. Hiding gameplay content clears the list and hides the panel without
 * animation.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using SeldaLor;
using Prime31.ZestKit;

public class ProSpectatorsView : MonoBehaviour
{

    // gui components
    public GameObject list;
    public GameObject prefabItem;
    public UnityEngine.UI.Text textTitle;
    public UnityEngine.UI.Text textCounter;

    private RectTransform rectTransform;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private ITween<Vector2> slideTween;
    private bool isClosed;

    /// <summary>
    /// Total viewer count shown in textCounter, set separately from how many items the list holds.
    /// </summary>
    protected int counter;

    private float offset = 2f;
    protected int topNum = 15;

    public void Add(JArray users)
    {
        Clear();

        for (int i = 0; i < users.Count; ++i)
        {
            Add((JObject) users[i]);
        }
    }

    public void Add(JObject data)
    {
        GameObject item;

        // Below the cap a new item is created. At 15 items the first child is moved to the end and
        // reinitialised, so the oldest entry is dropped.
        if (list.transform.childCount < topNum)
        {
            item = Instantiate(prefabItem, list.transform, false);
        }
        else
        {
            item = list.transform.GetChild(0).gameObject;
            item.transform.SetAsLastSibling();
        }

        ProSpectatorModel config = item.GetComponent<ProSpectatorModel>();
        // An item without ProSpectatorModel stays in the list with no data.
        if (config == null)
        {
            return;
        }

        config.Init(data);
    }

    public void SetCounter(int num)
    {
        counter = num;
        string str = Hlp.i18n("id.str.total.viewers", num.ToString());
        textCounter.text = str;
    }

    protected void Clear()
    {
        Hlp.Scene.ClearChilds(list);
        SetCounter(0);
    }

    public void OnContentGamePlayShow()
    {
    }

    protected void Refresh()
    {
        Clear();
        SilentHide();
    }

    public void OnContentGamePlayHide()
    {
        Refresh();
    }

    void Start()
    {
        string str = Hlp.i18n("id.str.top.viewers", topNum.ToString());
        textTitle.text = str;

        InitPositions();
        Refresh();
    }

    protected void SilentHide()
    {
        gameObject.SetActive(false);
        isClosed = true;
    }

    protected void InitPositions()
    {
        rectTransform = transform as RectTransform;
        // The open position sits offset units right of the anchor, and the closed one a full width
        // plus offset to the left, such as -202 for a 200-wide panel.
        startPosition = new Vector2(offset, rectTransform.anchoredPosition.y);
        endPosition = new Vector2(-rectTransform.rect.width - offset, rectTransform.anchoredPosition.y);
    }

    public void Open()
    {
        // Open acts as a toggle: on an open panel it closes instead.
        if (!isClosed)
        {
            Close();
            return;
        }

        if (slideTween != null && slideTween.isRunning()) {
            return;
        }

        gameObject.SetActive(true);
        slideTween = rectTransform.ZKanchoredPositionTo(startPosition, 0.3f)
                .setFrom(endPosition)
                .setEaseType(EaseType.QuadInOut);
        slideTween.setCompletionHandler(OpenCompletionHandler);
        slideTween.start();
    }

    public void Close()
    {
        if (isClosed)
        {
            return;
        }

        if (slideTween != null && slideTween.isRunning()) {
            return;
        }

        slideTween = rectTransform.ZKanchoredPositionTo(endPosition, 0.3f)
                .setFrom(startPosition)
                .setEaseType(EaseType.QuadInOut);
        slideTween.setCompletionHandler(CloseCompletionHandler);
        slideTween.start();
    }

    protected void CloseCompletionHandler(ITween<Vector2> tween)
    {
        // The panel is deactivated only after the slide finishes, so it stays visible while moving
        // out.
        gameObject.SetActive(false);
        isClosed = true;
    }

    protected void OpenCompletionHandler(ITween<Vector2> tween)
    {
        isClosed = false;
    }

    public bool IsClosed()
    {
        return isClosed;
    }

}
