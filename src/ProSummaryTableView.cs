/*
 * Fills an end-of-game summary with the signed changes in rating, bet, bonus and experience. It
 * sets a gold or emerald icon for the bet and bonus, and an up or down arrow tinted to match the
 * rating change.
 */
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;
using Newtonsoft.Json.Linq;

public class ProSummaryTableView : MonoBehaviour {

    public Image imageDirection;
    public Image imageBet;
    public Image imageProfit;
    public Text textRating;
    public Text textBet;
    public Text textProfit;
    public Text textExp;

	public void Init (JObject summaryInfo) {
        int rating = (int) summaryInfo["d_rating"];
        // The bet is negated so the stake shows as a loss; bet 50 becomes -50.
        int bet = (int) -(int) summaryInfo["bet"];
        int betType = (int) summaryInfo["bet_type"];
        int win = (int) summaryInfo["winner_bonus"];
        int xp = (int) summaryInfo["d_xp"];
        Init(rating, bet, betType, win, xp);
    }

    public void Init (int rating, int bet, int betType, int win, int xp)
    {
        textRating.text = IntToSignedString(rating);
        textBet.text = IntToSignedString(bet);
        textProfit.text = IntToSignedString(win);
        textExp.text = IntToSignedString(xp);

        // Any bet type other than gold gets the emerald icon.
        if (betType == Constants.MTGold) {
            // gold
            SetSprite(Hlp.Sprite(SpriteName.IconGold));
        } else {
            // emerald
            SetSprite(Hlp.Sprite(SpriteName.IconEmerald));
        }

        // rating change sign
        if ( rating > 0 ) {
            imageDirection.sprite = Hlp.Sprite(SpriteName.IconDirectionUp);
            imageDirection.color = Hlp.Color(ColorName.Apply);
        } else if ( rating < 0 ) {
            imageDirection.sprite = Hlp.Sprite(SpriteName.IconDirectionDown);
            imageDirection.color = Hlp.Color(ColorName.Cancel);
        } else {
            // With no rating change the arrow is made transparent, and its sprite is left as it
            // was.
            imageDirection.color = Color.clear;
        }
	}

    protected void SetSprite(Sprite sprite) {
        imageBet.sprite = sprite;
        imageProfit.sprite = sprite;
    }

    protected string IntToSignedString(int value) {
        return UIStr.SignedInt(value);
    }

}
