/*
 * A UI element that carries an id and a title. It logs them when WidgetsManager creates it and
 * WindowController initialises it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class Widget : MonoBehaviour
    {
        public string id;
        public string title;

        public string GetId()
        {
            return this.id;
        }

        public string GetTitle()
        {
            return this.title;
        }

        public void OnInit()
        {
            Debuger.Log("On show: " + this.title + " (" + this.id + ")");
        }
    }
}
