/*
 * Shows one player's avatar, name, rating and level during a game, plus a countdown clock drawn as
 * text and as a fill fraction of the total time. Update runs the clock down only while it is this
 * player's turn in a valid game that is not a replay and has not ended.
 */
using UnityEngine;
using UnityEngine.UI;
using ChessDotNet;
using SeldaLor;
using Newtonsoft.Json.Linq;

public class ProPlayerBattleView : MonoBehaviour {

    public WebImage imageWebAvatar;
    public Text textUsername;
    public Text textInfo;
    public Text textTimer;
    public Image imageTimerProgress;
    public Image imageTurnMarker;

    protected Player playerSide;
    protected float timeSeconds;
    protected float timeSecondsTotal;

    public void Init(JObject playerBattleInfo) {
    }

    public void Init(Player player, string username, string avatarUrl,
                               int level, int rating, int seconds, int totalSeconds)
    {
        imageWebAvatar.SetImage(avatarUrl);
        textUsername.text = username;
        textInfo.text = UIStr.UserBattleInfo(rating, level);

        playerSide = player;
        timeSeconds = seconds;
        timeSecondsTotal = totalSeconds;

        RenderTime();
    }

    public void SetTime(int seconds) {
        // Stores the value only; it appears on the next Update tick or RenderTime call.
        timeSeconds = seconds;
    }

    public void RenderTime() {
        textTimer.text = UIStr.TimeLeadZero(timeSeconds);
        // Fraction of time left, so 45 of 60 seconds gives 0.75.
        imageTimerProgress.fillAmount = timeSeconds / timeSecondsTotal;
    }

    void Update() {
        if ( Hlp.Chess.IsValidGame() &&
            GetOwner() == Hlp.Chess.GetCurrentTurn() && !Hlp.Chess.IsReplay() &&
            !Hlp.Chess.IsEndGame() )
        {
            timeSeconds -= Time.deltaTime;
            // Clamped so the clock stops at zero instead of going negative.
            timeSeconds = Mathf.Max(0f, timeSeconds);

            RenderTime();
        }
    }

    public Player GetOwner() {
        return playerSide;
    }

    public void SetTurn(Player side) {
        // The marker shows only on the view whose side matches the given one.
        imageTurnMarker.gameObject.SetActive(playerSide == side);
    }

}
