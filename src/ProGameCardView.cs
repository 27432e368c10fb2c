/*
 * Fills a game card with the bet amount, the time as a short string and an icon for the bet type.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProGameCardView : MonoBehaviour
{
    public Text textBetSum;
    public Text textTime;

    public Image imageBetType;

    public void Init(int betSum, int betType, int time)
    {
        textBetSum.text = betSum.ToString();
        textTime.text = UIStr.ShortTime(time);

        // Only Constants.MTGold gets the gold icon; every other type shows the emerald one.
        if(betType == Constants.MTGold)
            imageBetType.sprite = Hlp.Sprite(SpriteName.IconAngleGold);
        else
            imageBetType.sprite = Hlp.Sprite(SpriteName.IconAngleEmerald);
    }
}
