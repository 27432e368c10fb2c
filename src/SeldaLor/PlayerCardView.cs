using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    /// <summary>
    /// Small player card of the versus box: name, rating, level, avatar and flag.
    /// </summary>
    public class PlayerCardView : MonoBehaviour
    {
        public Text textUsername;
        public Text textRating;
        public Text textLevel;
        public WebImage imageAvatar;
        public WebImage imageFlag;

        public void Init(string username, int rating, int level, string avatarUrl, string flagUrl)
        {
            textUsername.text = username;
            textRating.text = rating.ToString();
            textLevel.text = level.ToString();
            imageAvatar.SetImage(avatarUrl);
            imageFlag.SetImage(flagUrl);
        }
    }
}
