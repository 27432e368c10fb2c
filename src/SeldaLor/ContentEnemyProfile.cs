/*
 * Content showing another player's profile; its replays button switches the general window to
 * replay content set up for that profile's owner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class ContentEnemyProfile : WindowContent
    {
        public ProProfileView profileView;

        public void OnClickReplays()
        {
            GeneralWindowController generalWindowController = (GeneralWindowController)Hlp.GetController("id.window.general");
            ContentReplays replaysContent = (ContentReplays)generalWindowController.GetContent("id.content.replays");
            // The owner id is set before switching, so the replay content already has it when it
            // becomes the active content.
            replaysContent.SetParams(profileView.GetOwnerId());
            generalWindowController.SetContent("id.content.replays");
            Hlp.VFX.PlayButtonClickSound();
        }

        public ProProfileView GetProfileView()
        {
            return profileView;
        }
    }
}
