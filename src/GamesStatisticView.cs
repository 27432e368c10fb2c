using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;

/// <summary>
/// Three numbers: wins, loses and draws of a player, or online players, games and countries of
/// the server; the JSON form picks whichever set its keys hold, the player's first.
/// </summary>
public class GamesStatisticView : MonoBehaviour
{
    public Text textFirst;
    public Text textSecond;
    public Text textThird;

    public void Init(JObject args)
    {
        if (args[Constants.RKWins] != null)
        {
            Init((int)args[Constants.RKWins], (int)args[Constants.RKLosses], (int)args[Constants.RKDraws]);
        }
        else if (args[Constants.RKOnlineCount] != null)
        {
            Init((int)args[Constants.RKOnlineCount], (int)args[Constants.RKGamesCount], (int)args[Constants.RKCountryCount]);
        }
    }

    public void Init(int first, int second, int third)
    {
        textFirst.text = first.ToString();
        textSecond.text = second.ToString();
        textThird.text = third.ToString();
    }
}
