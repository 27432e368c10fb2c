/*
 * Collects the settings for a new game order and sends it through the general window. Init fills
 * the bet dropdown from the session's bet list. The step handlers move the time and rating bounds,
 * clamp them and keep the minimum no greater than the maximum. ClickButtonGoBattle parses the four
 * fields and sends them with the bet, the currency type and the target enemy id. The general
 * window sets the enemy id to 0 before opening this window for an open order.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class NewGameWindowController : WindowController
    {
        public Text fieldBet;
        public Toggle toggleGold;
        public Toggle toggleDiamond;
        public Text fieldMinTime;
        public Text fieldMaxTime;
        public Text fieldMinRating;
        public Text fieldMaxRating;
        public Dropdown dropdownBets;

        /// <summary>
        /// Target opponent passed to DoCreateGame; set through SetEnemyId.
        /// </summary>
        protected int idEnemy;

        public void Init()
        {
            // Fill the dropdown with the available bets.
            var enumValuesList = Hlp.Session.GetBets();
            var options = new List<Dropdown.OptionData>();
            foreach (JObject item in enumValuesList)
            {
                var itemBet = (int) item["bet"];
                // An unavailable bet is still listed, with the id.str.denied text appended to its
                // label.
                var itemIsAvailable = (int) item["is_avaible"];

                var itemTemplate = itemBet.ToString();
                if (itemIsAvailable == 0)
                {
                    itemTemplate = itemTemplate + " - " + Hlp.i18n("id.str.denied");
                }
                options.Add(new DDOptionIdent(itemTemplate, itemBet));
            }

            // Set the options in the Dropdown.
            dropdownBets.ClearOptions();
            dropdownBets.options = options;
            // The first bet is selected again after every refill.
            dropdownBets.value = 0;
        }

        private GeneralWindowController GetGeneralController()
        {
            return (GeneralWindowController) Hlp.GetController("id.window.general");
        }

        public void ClickButtonGoBattle()
        {
            var betId = Hlp.SelectId(dropdownBets);

            // In this class the four Text fields are changed only by the step handlers. int.Parse
            // throws if any of them holds non-numeric text.
            var minTime = int.Parse(fieldMinTime.text);
            var maxTime = int.Parse(fieldMaxTime.text);
            var minRating = int.Parse(fieldMinRating.text);
            var maxRating = int.Parse(fieldMaxRating.text);
            // Gold is the default currency; diamonds are used only when the diamond toggle is on.
            var selectedBetType = Constants.MTGold;
            if (toggleDiamond.isOn)
            {
                selectedBetType = Constants.MTDiamond;
            }

            Hlp.Request.DoCreateGame(GetGeneralController(), betId, selectedBetType, minTime, maxTime, minRating,
                                     maxRating, idEnemy);
        }

        public void SetEnemyId(int userId)
        {
            idEnemy = userId;
        }

        protected void ChangeTime(bool max, int value)
        {
            if (!max)
            {
                var newMinTime = int.Parse(fieldMinTime.text) + value;
                // Time values are kept between 1 and 60.
                newMinTime = Mathf.Clamp(newMinTime, 1, 60);
                fieldMinTime.text = newMinTime.ToString();
            }
            else
            {
                var newMaxTime = int.Parse(fieldMaxTime.text) + value;
                newMaxTime = Mathf.Clamp(newMaxTime, 1, 60);
                fieldMaxTime.text = newMaxTime.ToString();
            }

            var minTime = int.Parse(fieldMinTime.text);
            var maxTime = int.Parse(fieldMaxTime.text);

            // The bound just edited wins. For example, with min 10 and max 10, a max step of -1
            // gives max 9, then min becomes min(10, 9) = 9. Raising min to 12 over a max of 10
            // pulls max up to 12.
            if (max)
            {
                minTime = Mathf.Min(minTime, maxTime);
                maxTime = Mathf.Max(minTime, maxTime);
            }
            else
            {
                maxTime = Mathf.Max(minTime, maxTime);
                minTime = Mathf.Min(minTime, maxTime);
            }

            fieldMaxTime.text = maxTime.ToString();
            fieldMinTime.text = minTime.ToString();
        }

        protected void ChangeRating(bool max, int value)
        {
            if (!max)
            {
                var newMinRating = int.Parse(fieldMinRating.text) + value;
                // Ratings are kept between 1000 and 3000 and reordered the same way as time.
                newMinRating = Mathf.Clamp(newMinRating, 1000, 3000);
                fieldMinRating.text = newMinRating.ToString();
            }
            else
            {
                var newMaxRating = int.Parse(fieldMaxRating.text) + value;
                newMaxRating = Mathf.Clamp(newMaxRating, 1000, 3000);
                fieldMaxRating.text = newMaxRating.ToString();
            }

            var minRating = int.Parse(fieldMinRating.text);
            var maxRating = int.Parse(fieldMaxRating.text);

            if (max)
            {
                minRating = Mathf.Min(minRating, maxRating);
                maxRating = Mathf.Max(minRating, maxRating);
            }
            else
            {
                maxRating = Mathf.Max(minRating, maxRating);
                minRating = Mathf.Min(minRating, maxRating);
            }

            fieldMaxRating.text = maxRating.ToString();
            fieldMinRating.text = minRating.ToString();
        }

        public void OnRatingMaxClick(int value)
        {
            // Rating buttons move in steps of 100. A value of 1 on the min button turns 1500 into
            // 1600, and -2 turns 1100 into 900, which is clamped to 1000.
            ChangeRating(true, 100 * value);
        }

        public void OnRatingMinClick(int value)
        {
            ChangeRating(false, 100 * value);
        }

        public void OnTimeMaxClick(int value)
        {
            // Time buttons step by the raw value, with no multiplier.
            ChangeTime(true, value);
        }

        public void OnTimeMinClick(int value)
        {
            ChangeTime(false, value);
        }
    }
}
