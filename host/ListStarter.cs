// Stands in for the scene's tab and window buttons that start a list: the list on this object loads
// its first page each time the object is shown (the ratings and live games contents, the payout history).
using UnityEngine;

namespace Host
{
    public class ListStarter : MonoBehaviour
    {
        protected void OnEnable()
        {
            GetComponent<ProListViewComponent>().Init();
        }
    }
}
