/*
 * Moves a sprite-and-message element upward inside its parent at speed units per second, starting
 * from half the parent's height. When it reaches the parent's height it runs the given action once
 * and destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TransferAnimator : MonoBehaviour
{
    public Image imageSprite;
    public Text textMsg;
    public float speed;

    protected float bottomPosition;
    protected RectTransform rectTransform;
    protected RectTransform parentRectTransform;
    protected bool firedAction;

    protected Action action;

    public void Init(Sprite sprite, string msg, Action action)
    {
        // InitRects overwrites this at once with half the parent's height.
        bottomPosition = 0;
        InitRects();

        firedAction = false;
        imageSprite.sprite = sprite;
        imageSprite.SetNativeSize();

        textMsg.text = msg;
        this.action = action;
    }

    private void Update()
    {
        // Covers Update running before Init has set the rects, which also resets the start to half
        // the parent's height.
        if (rectTransform == null)
        {
            InitRects();
        }
        // For example, with a parent height of 800 and a speed of 200, the element starts at 400
        // and reaches 800 after 2 seconds.
        bottomPosition += speed * Time.deltaTime;
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, bottomPosition);

        if (bottomPosition >= parentRectTransform.rect.height)
        {
            // Destroy takes effect only at the end of the frame, so the flag keeps the action to a
            // single call.
            if (!firedAction)
            {
                firedAction = true;
                if (action != null)
                {
                    action.Invoke();
                }
            }
            Destroy(gameObject);
        }
    }

    private void InitRects()
    {
        rectTransform = GetComponent<RectTransform>();
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
        bottomPosition = (parentRectTransform.rect.height / 2);
    }
}
