/*
 * Manages one window: it keeps a list of content pages, shows only one page at a time, and can
 * host widgets. In Start, it caches its own object and the WindowEntity beside it, shows the
 * default page, and then calls the InitWindow hook. Every page switch goes through
 * SetContent(GameObject), which hides the old page before showing the new one. Opening and closing
 * windows is handed to SceneManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace SeldaLor
{
    public class WindowController : MonoBehaviour
    {
        protected GameObject self;
        protected Transform selfTransform;

        protected WindowEntity window;
        protected GameObject currentContent;

        public WindowContent[] contents;
        public string defaultContentID;

        void Start()
        {
            self = gameObject;
            selfTransform = transform;
	        window  = self.GetComponent<WindowEntity>();

            // A default page is shown only if no page has already been set by code that ran before
            // Start.
            if(contents.Length > 0 && defaultContentID.Length > 0 && currentContent == null)
            {
                SetContent(defaultContentID);
            }

            // Subclasses can rely on the default page already being active when this hook runs.
            InitWindow();
        }

        public virtual void InitWindow()
        {
        }

        public void InitWidget(string id)
        {
            // The factory returns a live object. Passing false to SetParent keeps its local layout
            // values rather than its world position.
            GameObject prefab = WidgetsManager.Instance.Factory(id);
            Widget widget = prefab.GetComponent<Widget>();

            widget.OnInit();
            prefab.transform.SetParent(this.selfTransform, false);
        }

        public WindowContent GetContent(string id)
        {
            for(int i=0; i< this.contents.Length; i++)
            {
                // Ids are matched exactly and case-sensitively, and the first match wins. A null
                // id throws, because Equals is called on it.
                if (id.Equals(this.contents[i].GetId(), System.StringComparison.Ordinal))
                {
                    return this.contents[i];
                }
            }

            Debuger.LogError("Content has not be found. Check [Window Controller: Contents]");
            return null;
        }

        public void SetContent(string id)
        {
            for(int i=0; i< this.contents.Length; i++)
            {
                if (id.Equals(this.contents[i].GetId(), System.StringComparison.Ordinal))
                {
                    SetContent(this.contents[i].gameObject);
                    return;
                }
            }

            // When no id matches, only an error is logged, and the current page stays visible.
            Debuger.LogError("Content has not be found. Check [Window Controller: Contents]");
        }

        // Timeline starters
        public IEnumerator TS_SetContent(string id)
        {
            this.SetContent(id);
            // Coroutine wrapper so timelines can start the switch. It yields for one frame after
            // the switch has already happened.
            yield return null;
        }


        public void SetContent(GameObject content)
        {
            // Selecting the page that is already shown does nothing, so its OnShow hook is not
            // called a second time.
            if(currentContent == content)
            {
                return;
            }

            if(currentContent != null)
            {
                HideContent( currentContent );
            }

            this.currentContent = content;
            ShowContent(this.currentContent);
        }

        public void OpenWindow(string id)
        {
            SceneManager.Instance.OpenWindow(id);
        }

        // Timeline starters
        public IEnumerator TS_OpenWindow(string id)
        {
            OpenWindow(id);
            yield return null;
        }


        public void CloseWindow()
        {
            SceneManager.Instance.CloseWindow();
        }

        protected void HideContent(GameObject content)
        {
            content.SetActive(false);

            // A page is not required to have a WindowContent component. The hooks run only when
            // one is present.
            WindowContent c = content.GetComponent<WindowContent>();

            if(c != null)
            {
                c.OnHide();
            }
        }

        protected void ShowContent(GameObject content)
        {
            content.SetActive(true);

            WindowContent c = content.GetComponent<WindowContent>();

            if(c != null)
            {
                c.OnShow();
            }
        }

        public GameObject GetCurrentContent()
        {
            // Returns null until the first page has been shown.
            return this.currentContent;
        }

        public void IconBounce(Image icon)
        {
            Hlp.VFX.IconBounce(icon, 0.7f, 0.14f);
        }
    }
}
