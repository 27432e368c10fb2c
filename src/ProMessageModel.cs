/*
 * Lays out one chat message as a bubble. Populate compares the sender with the session user to
 * choose the own or friend sprite, color and side. It then fills the text and time and hands the
 * item to the parent ProMessagesListView, both for time handling and for layouting.
 * CalculateMessageWidth caps the message width to the item. FitMessageSize then sizes the bubble
 * from the message rect, so any cap has to be applied before FitMessageSize runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProMessageModel : ModelConcrete {
  public Text textMessage;
  public Text textTime;
  public Image imageBubble;
  public Sprite spriteOwnBubble;
  public Sprite spriteFriendBubble;
  protected JObject model;
  protected bool isOwnMessage;
  protected float borderOffsetHorizontal = 20;
  protected float borderOffsetVertical = 5;
  public LayoutElement layoutItem;
  public RectTransform rectTransformItem;
  public RectTransform rectTransfromBubble;
  public RectTransform rectTransformMessage;
  public RectTransform rectTransformTime;
  public ContentSizeFitter sizeFitterMessage;

  public override void Populate(JObject model) {
    this.model = model;

    string username = (string)model["username"];
    string message = (string)model["message"];
    string created = (string)model["created"];
    // Property returns null when the key is absent. Only the presence of virtual_hot decides which
    // time call the list view gets, not its value.
    JProperty titleVirtualHot = model.Property("virtual_hot");

    // An exact string comparison of the sender with the session username puts the bubble on the
    // right for own messages and on the left otherwise.
    isOwnMessage = Hlp.Session.GetUsername().Equals(username);

    if (isOwnMessage) {
      imageBubble.sprite = spriteOwnBubble;
      imageBubble.color = Hlp.Color(ColorName.OwnBubble);

      rectTransfromBubble.SetPivot(PivotPresets.TopRight);
      rectTransfromBubble.SetAnchor(AnchorPresets.TopRight, 0, 0);
    } else {
      imageBubble.sprite = spriteFriendBubble;
      imageBubble.color = Hlp.Color(ColorName.FriendBubble);

      rectTransfromBubble.SetPivot(PivotPresets.TopLeft);
      rectTransfromBubble.SetAnchor(AnchorPresets.TopLeft, 0, 0);
    }

    textMessage.text = message;
    textTime.text = UIStr.ChatTime(created);

    // The item must sit under a ProMessagesListView. Otherwise parentView is null and the
    // following call throws a NullReferenceException.
    ProMessagesListView parentView = GetComponentInParent<ProMessagesListView>();
    if( titleVirtualHot == null ) {
      parentView.TimeProccess(gameObject, created);
    } else {
      parentView.TimeTodayImediately(gameObject, created);
    }

    parentView.AddForLayouting(this);
  }

  public void CalculateMessageWidth () {
    float textMessageWidth = rectTransformMessage.rect.width;
    // The usable width is the item width minus 20. For example, with a 300-wide item and a
    // 320-wide message, the fitter stops fitting horizontally and the message is fixed at 280 - 40
    // = 240.
    float widthBorder = rectTransformItem.rect.width - 20f;

    if (widthBorder < textMessageWidth) {
      sizeFitterMessage.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
      rectTransformMessage.sizeDelta = new Vector2(widthBorder - borderOffsetHorizontal*2, 0);
    }
  }

  public void FitMessageSize () {
    // This is the left inset of the text inside the bubble: 20 for a friend's message and 5 for an
    // own message.
    float offsetHorizontal = this.borderOffsetHorizontal;
    if (isOwnMessage) {
      offsetHorizontal = borderOffsetVertical;
    }

    float textMessageWidth = rectTransformMessage.rect.width;
    float textMessageHeight = rectTransformMessage.rect.height;

    // The bubble is the message plus 20 on each side and 5 above and below, plus 70% of the time
    // label height. For example, a 200x40 message with a 20-high time label gives a 240x64 bubble.
    rectTransfromBubble.sizeDelta = new Vector2(
        textMessageWidth + borderOffsetHorizontal*2,
        textMessageHeight + borderOffsetVertical*2 + rectTransformTime.rect.height*0.7f
      );

    rectTransformMessage.SetPivot(PivotPresets.TopLeft);
    rectTransformMessage.SetAnchor(AnchorPresets.TopLeft, offsetHorizontal, -borderOffsetVertical);

    rectTransformTime.SetPivot(PivotPresets.BottomRight);

    if (!isOwnMessage) {
      // The time label sits 1 unit in from the bubble's bottom-right corner, or 11 units in from
      // the right for own messages.
      rectTransformTime.SetAnchor(AnchorPresets.BottomRight, -1, 1);
    } else {
      rectTransformTime.SetAnchor(AnchorPresets.BottomRight, -11, 1);
    }

    // The row's preferred height follows the bubble, so the layout gives each message exactly the
    // bubble's height.
    layoutItem.preferredHeight = rectTransfromBubble.sizeDelta.y;
  }
}
