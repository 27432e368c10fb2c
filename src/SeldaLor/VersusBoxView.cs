/*
 * Fills a head-to-head panel with a score text and two player cards. Both public player
 * initialisers pass their data unchanged to their card through a shared helper.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using ChessDotNet;
using VelveLia;

namespace SeldaLor
{
    public class VersusBoxView : MonoBehaviour
    {
        public Text textScore;
        public PlayerCardView playerOne;
        public PlayerCardView playerTwo;

        public void InitScore(string score)
        {
            this.textScore.text = score;
        }

        public void InitPlayerOne(string username, int rating, int level, string avatarUrl, string flagUrl)
        {
            InitPlayer(this.playerOne, username, rating, level, avatarUrl, flagUrl);
        }

        public void InitPlayerTwo(string username, int rating, int level, string avatarUrl, string flagUrl)
        {
            InitPlayer(this.playerTwo, username, rating, level, avatarUrl, flagUrl);
        }

        protected void InitPlayer(PlayerCardView view, string username, int rating, int level, string avatarUrl, string flagUrl)
        {
            view.Init(username, rating, level, avatarUrl, flagUrl);
        }
    }
}
