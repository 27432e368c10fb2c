/*
 * Shows a level number, the XP still needed to reach the next level, and how far the player has
 * got within the current level as a fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class ProgressBoxView : MonoBehaviour
    {
        public Text textLevel;
        public Text textLevelDescription;
        public Image imageProgress;

        public void Init(int level, int currentXp, int currentLevelXp, int nextLevelXp)
        {
            this.textLevel.text = level.ToString();
            this.textLevelDescription.text = (nextLevelXp - currentXp).ToString();

            int maximum = nextLevelXp - currentLevelXp;
            int current = currentXp - currentLevelXp;

            // Example: level starts at 100 XP, next level at 200, current 150. That gives 50 / 100
            // = 0.5, and the text shows 50.
            float percent = (float)current / maximum;

            this.imageProgress.fillAmount = percent;
        }
    }
}
