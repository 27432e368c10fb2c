/*
 * Fills a player card from a JSON object or from separate values. The card shows name, localised
 * rank, rating, level, country and age, avatar and flag images, a reputation bar and a VIP badge.
 * The JSON overload reads each field and forwards it to the typed Init, so both paths give the
 * same display. Game statistics are optional and are drawn only when a statistics view is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    public class ProPlayerCardView : MonoBehaviour
    {

        public Text textUsername;
        public Text textRating;
        public Text textLevel;
        public Text textRank;
        public Text textCountryAge;
        public WebImage imageAvatar;
        public WebImage imageFlag;
        public Image imageVip;
        public ProReputationView reputationView;
        public GamesStatisticView gameStatisticView;

        public void Init(JObject playerCardInfo)
        {
            string username = (string) playerCardInfo["username"];
            int rating = (int) playerCardInfo["rating"];
            int level = (int) playerCardInfo["level"];
            int age = (int) playerCardInfo["age"];
            int reputation = (int) playerCardInfo["reputation"];
            // The integer and bool casts throw on a missing key, before anything is displayed.
            bool isVip = (bool) playerCardInfo["vip"];
            string strCountry = (string) playerCardInfo["country_str"];
            string rank = (string) playerCardInfo["rank"];
            string flag = (string) playerCardInfo["country_flag"];
            string avatar = (string) playerCardInfo["avatar"];
            Init(username, rank, strCountry, avatar, flag, age,
                 rating, level, reputation, isVip);
        }

        public void Init(string username, string rank, string idCountry, string urlAvatar, string urlFlag,
                         int age, int rating, int level, int reputation, bool isVip = false)
        {
            textUsername.text = username;
            // rank is used as an i18n key rather than shown as is.
            textRank.text = Hlp.i18n(rank);
            textRating.text = rating.ToString();
            textLevel.text = level.ToString();
            textCountryAge.text = UIStr.CountryAndAge(idCountry, age);
            imageAvatar.SetImage(urlAvatar);
            imageFlag.SetImage(urlFlag);

            reputationView.Init(reputation);

            // The badge is set both ways, so a reused card never keeps an earlier VIP state.
            if (isVip)
            {
                imageVip.gameObject.SetActive(true);
            }
            else
            {
                imageVip.gameObject.SetActive(false);
            }
        }

        public void InitGameStatistic(JObject args)
        {
            if (gameStatisticView == null)
            {
                return;
            }

            gameStatisticView.Init(args);
        }

        public void InitGameStatistic(int wins, int loses, int draws)
        {
            if (gameStatisticView == null)
            {
                return;
            }

            gameStatisticView.Init(wins, loses, draws);
        }
    }
}
