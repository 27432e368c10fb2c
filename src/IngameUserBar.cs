/*
 * A player's bar during a chess game shows the name, level, rating and an mm:ss clock. The clock
 * counts down every frame, but only while this bar's player has the turn and the game is not over.
 */
using ChessDotNet;
using VelveLia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class IngameUserBar : MonoBehaviour
{
    public Text level;
    public Text rating;
    public Text username;
    public Text timer;
    protected ChessDotNet.Player player;
    /// <summary>
    /// Remaining time in seconds, kept as a float so that fractional per-frame deltas accumulate.
    /// </summary>
    protected float time = 0;

    public void Init(Player player, string username, string level, string rating, int seconds)
    {
        this.level.text = level;
        this.username.text = username;
        this.rating.text = rating;
        this.player = player;
        this.time = seconds;
        RenderTime();
    }

    /// <summary>
    /// Does not redraw; the new value appears at the next RenderTime call.
    /// </summary>
    public void SetTime(int seconds)
    {
        time = seconds;
    }

    public void RenderTime()
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
        // For example, 125 seconds gives 2 minutes and 5 seconds and shows 02:05. Minutes are not
        // folded into hours, so 3700 seconds shows 61:40.
        int minutes = Mathf.FloorToInt((float)(span.TotalSeconds / 60));
        int seconds = Mathf.FloorToInt((float)(span.TotalSeconds % 60));
        timer.text = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
    }

    private void Update()
    {
        if (GetOwner() == UIChessManager.Instance.GetCurrentTurn())
        {
            if (!UIChessManager.Instance.IsEndGame())
            {
                time -= Time.deltaTime;
                // Clamped at zero, so the shown clock never goes negative.
                time = Mathf.Max(0, time);
                RenderTime();
            }
        }
    }

    public Player GetOwner()
    {
        return player;
    }
}
