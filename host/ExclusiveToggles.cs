// Stands in for the scene's ToggleGroup: turning one toggle of the group on turns the others off.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public class ExclusiveToggles : MonoBehaviour
    {
        public Toggle[] toggles;
        protected bool[] last;

        /// <summary>Listens to every toggle of the group (a persistent listener, so window copies keep it).</summary>
        public void OnChanged(bool on)
        {
            bool[] before = last ?? new bool[toggles.Length];
            bool[] now = toggles.Select(t => t.isOn).ToArray();
            last = now;
            int turned = -1;
            for (int i = 0; on && i < now.Length; i++)
            {
                if (now[i] && !before[i])
                {
                    turned = i;
                }
            }
            for (int i = 0; turned >= 0 && i < toggles.Length; i++)
            {
                if (i != turned)
                {
                    toggles[i].isOn = false;
                }
            }
        }
    }
}
