/*
 * Displays one order row, which is destroyed when it is removed. Init fills the labels, bet icon
 * and reputation from JSON or from values, and blocks Play for a blocked order. ReplaceOrder
 * slides the row out and back in a ping-pong tween and applies the new order data inside the loop
 * handler. RemoveOrder slides the row out and destroys it. Both share anchoredPositionTween, and
 * either one starts a new tween only when none is running.
 */
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;
using Fenrelio.Event;
using Prime31.ZestKit;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{

    public class ProOrderView : MonoBehaviour
    {

        protected JObject model;

        //
        // graphics
        public Text uiUsername;
        public Text uiRating;
        public Text uiTime;
        public Text uiBet;
        public Image uiBetType;
        public ProReputationView uiReputationView;
        public Button btnPlay;
        public Image imageClose;
        public Button btnClose;

        protected int orderId;
        protected int status;
        protected ITween<Vector2> anchoredPositionTween;
        /// <summary>
        /// Set on the first RemoveOrder and never cleared; IsRemoved exposes it.
        /// </summary>
        protected bool isRemoved;

        public JObject GetModel()
        {
            return model;
        }

        public int GetOrderId()
        {
            return orderId;
        }

        public void Init(JObject item)
        {
            model = item;

            // These locals shadow the fields; the typed Init assigns them.
            int orderId = (int) item["id"];
            int reputation = (int) item["reputation"];
            int betType = (int) item["bet_type"];
            string rating = (string) item["rating"];
            string username = (string) item["username"];
            string bet = (string) item["bet"];
            string time = UIStr.ShortTime((int) item["min_time"]);
            int status = (int) item["status"];
            Init(orderId, reputation, betType, rating, username, time, bet, status);
        }

        public void Init(int orderId, int reputation, int betType, string rating,
                         string username, string time, string bet, int status)
        {
            this.orderId = orderId;
            uiUsername.text = username;
            uiRating.text = rating;
            uiTime.text = time;
            uiBet.text = bet;
            this.status = status;

            if (betType == Constants.MTGold)
            {
                uiBetType.sprite = Hlp.Sprite(SpriteName.IconGoldMini);
            }
            else
            {
                uiBetType.sprite = Hlp.Sprite(SpriteName.IconEmeraldMini);
            }

            // This only blocks: an unblocked status leaves Play as it was, so a reused row must be
            // unblocked before Init.
            if (status == Constants.OSBlocked)
            {
                BlockOrder();
            }

            uiReputationView.Init(reputation);
        }

        public void ReplaceOrder(JObject item)
        {
            RectTransform rectTransform = transform as RectTransform;
            Vector2 target = rectTransform.anchoredPosition;
            // The out target is the row width plus 10 to the left, so a 300-wide row at x 0 moves
            // to -310.
            target.x -= rectTransform.sizeDelta.x + 10;
            bool watingCurrentTweenEnd = (anchoredPositionTween == null || !anchoredPositionTween.isRunning());

            // block ui
            BlockOrder();
            Debug.Log(item);

            // The tween starts only when no tween is running; otherwise the item is not applied
            // and Play stays blocked.
            if (rectTransform != null && watingCurrentTweenEnd)
            {
                // A ping-pong with one loop and a 0.5 delay takes the row out and back. The view
                // is stored as context so the handler can reach it.
                anchoredPositionTween = rectTransform
                        .ZKanchoredPositionTo(target, 1.2f)
                        .setEaseType(EaseType.BackInOut)
                        .setLoops(LoopType.PingPong, 1, 0.5f)
                        .setContext(this)
                        .setLoopCompletionHandler(delegate (ITween<Vector2> tween) {
                            ProOrderView pooledView = (ProOrderView) tween.context;
                            if (pooledView != null) {
                                // Unblocked before the new data, which blocks Play again for status 2.
                                pooledView.UnblockOrder();
                                pooledView.RealReplaceOrder(item);
                            }
                            return;
                        });
                anchoredPositionTween.start();
            }
        }

        public void RealReplaceOrder(JObject item)
        {
            Init(item);
        }

        public void BlockOrder()
        {
            btnPlay.interactable = false;
        }

        public void UnblockOrder()
        {
            btnPlay.interactable = true;
        }

        /// <summary>
        /// Idempotent: the isRemoved flag makes later calls return at once. During a replace
        /// animation the row is removed when that animation ends.
        /// </summary>
        public void RemoveOrder()
        {
            if (isRemoved)
            {
                return;
            }
            isRemoved = true;

            // Close is disabled along with Play, so no further clicks reach a row that is being
            // removed.
            btnClose.interactable = false;

            RectTransform rectTransform = transform as RectTransform;
            Vector2 target = rectTransform.anchoredPosition;
            target.x -= rectTransform.sizeDelta.x + 10;
            bool watingCurrentTweenEnd = (anchoredPositionTween == null || !anchoredPositionTween.isRunning());

            // block ui
            BlockOrder();

            if (rectTransform != null && watingCurrentTweenEnd)
            {
                anchoredPositionTween = rectTransform
                        .ZKanchoredPositionTo(target, 1.2f)
                        .setCompletionHandler(RealRemove)
                        .setEaseType(EaseType.BackIn);
                anchoredPositionTween.start();
            }
            else if (anchoredPositionTween != null)
            {
                anchoredPositionTween.setCompletionHandler(RealRemove);
            }
        }

        protected void RealRemove(ITween<Vector2> tween)
        {
            // The row is deactivated first so it vanishes at once, since Destroy takes effect only
            // at the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        public void ClickOnPlay()
        {
            WindowController windowController = Hlp.GetController("id.window.general");
            Hlp.Request.DoJoin((IEventListener) windowController, orderId);
        }

        public void ClickOnClose()
        {
            Hlp.VFX.IconBounce(imageClose, 1.5f, 0.1f);
            RemoveOrder();
        }

        public bool IsRemoved()
        {
            return isRemoved;
        }

    }

}
