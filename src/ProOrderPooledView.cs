/*
 * Drives one reusable row of an order list. Populate fills the row from a JSON order, reports it
 * busy to the owning ProOrderListView and slides it in from the left. HideOut, SlideOut and a
 * close click move it back out and report it free for reuse. Each transition calls into the list
 * view through EventBusy, EventLookup, EventClose or EventFree. Refresh applies server status
 * changes by locking, unlocking or sliding out the row. Init must run before any of these, because
 * every trigger calls the stored list view.
 */
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;
using Fenrelio.Event;
using Prime31.ZestKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class ProOrderPooledView : MonoBehaviour {

    /// <summary>
    /// Shared by all rows, these count slide animations still running. Each start adds one and its
    /// completion handler subtracts one, so a value of 1 right after the increment means no other
    /// row is sliding the same way.
    /// </summary>
    protected static int SlideOutCounter = 0;
    protected static int SlideInCounter = 0;

    protected ProOrderListView listView;

    protected JObject model;

    protected int orderId;
    protected int status;

    // graphics
    public GameObject wrapper;
    public Text uiUsername;
    public Text uiRating;
    public Text uiTime;
    public Text uiBet;
    public Image uiBetType;
    public ProReputationView uiReputationView;
    public Button btnPlay;
    public Image imageClose;
    public Button btnClose;

    /// <summary>
    /// Holds Constants.OrderStateFree or OrderStateBusy, as written by TriggerFree and TriggerBusy;
    /// IsFree reads it.
    /// </summary>
    protected int state;

    private ITween<Vector2> slideAnimation;
    private float animationDuration = 0.5f;
    /// <summary>
    /// Gap added to the row width for every horizontal shift, so a 300-wide row moves 310 units.
    /// </summary>
    private float screenOffset = 10f;

    public void Init(ProOrderListView listView) {
        this.listView = listView;
    }

    public int GetId() {
        return orderId;
    }

    public bool IsFree() {
        return GetState() == Constants.OrderStateFree;
    }

    public int GetState() {
        return state;
    }

    public void Populate(JObject data) {
        if (!wrapper.activeSelf) {
            wrapper.SetActive(true);
        }

        model = data;

        // Each cast assumes its key exists with a convertible value; a missing integer key throws
        // here, after the model is already replaced.
        orderId             = (int) data["id"];
        uiUsername.text     = (string) data["username"];
        uiRating.text       = (string) data["rating"];
        uiTime.text         = UIStr.ShortTime((int) data["min_time"]);
        uiBet.text          = (string) data["bet"];
        // Shown open (SlideIn unlocks), so the lookup after the slide locks a blocked order.
        status              = Constants.OSNew;

        int betType         = (int) data["bet_type"];
        uiBetType.sprite    = Hlp.Sprite(SpriteName.IconEmeraldMini);
        if (betType == Constants.MTGold) {
            uiBetType.sprite = Hlp.Sprite(SpriteName.IconGoldMini);
        }

        int reputation      = (int) data["reputation"];
        uiReputationView.Init(reputation);

        // The row is marked busy before the slide starts, and EventLookup comes only later, when
        // CompleteSlideIn runs.
        TriggerBusy();
        SlideIn();
    }

    public void Hide() {
        if (wrapper.activeSelf) {
            wrapper.SetActive(false);
        }
    }

    public void HideOut() {
        // Jumps the row left by its width plus screenOffset with no animation, which is the point
        // SlideIn later moves right from; the row is then reported free.
        RectTransform rectTransform = transform as RectTransform;
        Vector2 target = rectTransform.anchoredPosition;
        target.x -= rectTransform.sizeDelta.x + screenOffset;
        rectTransform.anchoredPosition = target;

        TriggerFree();
    }

    public void SlideIn() {
        Unlock();

        RectTransform rectTransform = transform as RectTransform;
        Vector2 target = rectTransform.anchoredPosition;
        target.x += rectTransform.sizeDelta.x + screenOffset;

        SlideInCounter++;
        rectTransform.ZKanchoredPositionTo(target, animationDuration)
                .setCompletionHandler(CompleteSlideIn).setEaseType(EaseType.BackOut)
                .start();
        // Passes 0.5 to the slide-in effect only when this is the sole slide-in running;
        // overlapping slides pass 0.
        Hlp.VFX.PlayOrderSlideInEvent((SlideInCounter <= 1) ? 0.5f : 0f);
    }

    public void SlideOut() {
        // Both buttons are locked before the row moves, so no Play or Close click lands while it
        // leaves; the row is freed only in CompleteSlideOut.
        Lock();

        RectTransform rectTransform = transform as RectTransform;
        Vector2 target = rectTransform.anchoredPosition;
        target.x -= rectTransform.sizeDelta.x + screenOffset;

        SlideOutCounter++;
        rectTransform.ZKanchoredPositionTo(target, animationDuration)
                .setCompletionHandler(CompleteSlideOut).setEaseType(EaseType.BackIn)
                .start();
        Hlp.VFX.PlayOrderSlideOutEvent((SlideOutCounter <= 1) ? 0.5f : 0f);
    }

    protected void CompleteSlideOut(ITween<Vector2> tween) {
        SlideOutCounter--;
        TriggerFree();
    }

    protected void CompleteSlideIn(ITween<Vector2> tween) {
        SlideInCounter--;
        TriggerLookup();
    }

    protected void TriggerLookup() {
        listView.EventLookup(this);
    }

    protected void TriggerFree() {
        state = Constants.OrderStateFree;
        listView.EventFree(this);
    }

    protected void TriggerBusy() {
        state = Constants.OrderStateBusy;
        listView.EventBusy(this);
    }

    protected void TriggerClose() {
        listView.EventClose(this);
    }

    protected void Lock() {
        btnPlay.interactable = false;
        btnClose.interactable = false;
    }

    protected void Unlock() {
        btnPlay.interactable = true;
        btnClose.interactable = true;
    }

    // gui
    public void OnClickPlay() {
        // The join request carries the general window's controller as the listener for its
        // response.
        WindowController windowController = Hlp.GetController("id.window.general");
        Hlp.Request.DoJoin((IEventListener) windowController, orderId);
    }

    public void OnClickClose() {
        Hlp.VFX.IconBounce(imageClose, 1.5f, 0.1f);
        SlideOut();
        // TriggerClose fires right after the slide starts, while EventFree follows only when the
        // slide-out finishes.
        TriggerClose();
    }

    public void Refresh(JObject data) {
        int currentStatus = (int) data["status"];
        // Acts only when the incoming status differs from the stored one, so repeated updates do
        // nothing. Statuses other than blocked, unblocked and deleted are stored with no visual
        // change.
        if (status != currentStatus) {
            status = currentStatus;
            switch (currentStatus) {
                case Constants.OSBlocked:
                    Lock();
                    break;
                case Constants.OSUnblocked:
                    Unlock();
                    break;
                case Constants.OSDeleted:
                    SlideOut();
                    break;
            }
        }
    }

}
