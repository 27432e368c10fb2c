/*
 * One row of a challenge: it shows a player's name, a progress indicator and a check mark whose
 * color marks the state as neutral, accepted or canceled. Only AcceptGame makes IsAccepted true;
 * reset and cancel both clear it and differ only in the color they set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class ChallengeAcceptor : MonoBehaviour
    {
        public GameObject progressGameObject;
        public Text fieldUsername;

        public Image imageCheck;
        /// <summary>
        /// Kept apart from the color, so callers read the state through IsAccepted.
        /// </summary>
        bool accepted = false;
        public Color colorNeutral;
        public Color colorAccepted;
        public Color colorCanceled;

        public void HideProgressBar()
        {
            progressGameObject.SetActive(false);
        }

        public void ShowProgressBar()
        {
            progressGameObject.SetActive(true);
        }

        public void ResetGame()
        {
            imageCheck.color = colorNeutral;
            accepted = false;
        }

        public void AcceptGame()
        {
            imageCheck.color = colorAccepted;
            accepted = true;
        }

        public void CancelGame()
        {
            imageCheck.color = colorCanceled;
            accepted = false;
        }

        public bool IsAccepted()
        {
            return accepted;
        }

        public void SetUsername(string username)
        {
            fieldUsername.text = username;
        }
    }
}
