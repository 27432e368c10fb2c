/*
 * Switches between message tabs whose buttons, panels, images, captions and lists are parallel
 * arrays indexed by the same tab number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class PrivateMessagesWindowController : WindowController
    {
        public Button[] tabButtons;
        public GameObject[] tabPanels;
        public Image[] tabImages;
        public Text[] tabCaptions;
        public ProListViewComponent[] tabLists;

        public void Init()
        {
            SelectTab(0);
        }

        public void OnClickTabButton(int index)
        {
            SelectTab(index);
        }

        protected void SelectTab(int index)
        {
            // All tabs are reset first; then the chosen one is shown, its button is disabled and
            // its colours are swapped. tabButtons sets the loop length, so the other arrays need
            // at least as many entries, and index must be in range.
            for (var i = 0; i < tabButtons.Length; i++)
            {
                tabButtons[i].interactable = true;
                tabPanels[i].SetActive(false);
                tabImages[i].color = (Hlp.Color(ColorName.DefaultButton));
                tabCaptions[i].color = (Color.white);
            }

            tabPanels[index].SetActive(true);
            tabButtons[index].interactable = false;

            tabImages[index].color = (Hlp.Color(ColorName.PopupBackground));
            tabCaptions[index].color = Hlp.Color(ColorName.DefaultButton);

            // The exact-type check means only a ProFriendsListView itself, not a subclass, gets
            // the IRFriendsPM mode before Init.
            if (tabLists[index].GetType() == typeof(ProFriendsListView))
            {
                ((ProFriendsListView) tabLists[index]).SetParams(Constants.IRFriendsPM);
            }

            tabLists[index].Init();
        }
    }
}
