/*
 * Counts a mission's remaining time down in milliseconds each frame and reports each new value to
 * the model. When the time reaches zero it tells the model once and then stops.
 */
using UnityEngine;

public class MissionSecondsTimer : MonoBehaviour
{
    private long milliseconds;
    private ProAchieveModel model;
    private bool stoped;

    public void Init(ProAchieveModel model, long milliseconds)
    {
        this.milliseconds = milliseconds;
        this.model = model;
    }

    // Timer by seconds
    void Update()
    {
        if (model == null)
        {
            return;
        }

        if (stoped)
        {
            return;
        }

        if (milliseconds <= 0)
        {
            stoped = true;
            model.DateEndUp();
            return;
        }

        // Frame time is truncated to whole milliseconds. The value can drop below zero and is
        // reported once like that before the next frame ends the countdown.
        milliseconds -= (long)(Time.deltaTime * 1000);
        model.DateChanged(milliseconds);
    }
}
