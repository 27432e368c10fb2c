/*
 * Stores a user and game id through Init. On a grade click it sends them with the value as a
 * reputation request, hides itself and flashes a confirmation.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ProGradeView : MonoBehaviour
{
    protected int userId;
    protected int gameId;

    public void Init(int userId, int gameId)
    {
        this.userId = userId;
        this.gameId = gameId;
    }

    public void OnClickGrade(int val)
    {
        // Init must run first; otherwise both ids are 0.
        Hlp.Request.DoSetReputation(gameId, userId, val);
        gameObject.SetActive(false);
        Hlp.Scene.Flash(Hlp.i18n("id.str.vote.accepted"));
    }
}
