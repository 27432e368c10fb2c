/*
 * A UI image that shows a placeholder and then a picture from a URL. The picture comes from the
 * shared cache when present, or else is downloaded on the shared request coroutine host, which
 * hands the result to DownloadComplete. Each SetImage replaces the URL and stops the previous
 * download, and each finished picture is added to the cache under its URL if it is not there yet.
 * The width and height fields are exposed to the downloader through the sprite size getters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class WebImage : MonoBehaviour, IDownloadableSprite
    {
        public int width;
        public int height;

        public bool isNativeSize = true;
        protected Image img;
        protected string url;
        protected Coroutine download;

        public void SetImage(string url)
        {
            Image currentImage = GetComponent<Image>();
            // The placeholder color and icon stay until DownloadComplete runs.
            currentImage.color = Hlp.Color(ColorName.AvatarBackground);
            currentImage.sprite = Hlp.Sprite(SpriteName.IconNoPhoto);

            this.url = url;
            // A download still running for an earlier url stops, so its picture never lands here.
            if (download != null)
            {
                Hlp.Request.StopCoroutine(download);
            }
            if (Hlp.Cache.WebImageExists(url))
            {
                Sprite sprite = GetFromCache(url);
                // A cache hit completes at once, within this call, and starts no coroutine.
                DownloadComplete(sprite);
            }
            else
            {
                download = Hlp.Request.StartCoroutine(Hlp.Request.DownloadWebImage(url, this));
            }
        }

        public void DownloadComplete(Sprite sprite)
        {

            // Avatar deleted - exit of method!
            if (this == null)
            {
                return;
            }

            Image currentImage = GetComponent<Image>();
            if (currentImage == null)
            {
                return;
            }

            currentImage.color = Color.white;

            if (sprite != null)
            {
                currentImage.sprite = sprite;           
            }
            else
            {
                // With no sprite, the placeholder icon stays and is resized to its native size.
                currentImage.SetNativeSize();
            }

            if (isNativeSize)
            {
                currentImage.SetNativeSize();
            }

            if (!Hlp.Cache.WebImageExists(url))
            {
                // The sprite is stored under the current URL even when it is null.
                Hlp.Cache.SetWebImage(url, sprite);
            }
        }

        protected Sprite GetFromCache(string url)
        {
            return Hlp.Cache.GetWebImage(url);
        }

        public int GetSpriteHeight()
        {
            return this.height;
        }

        public int GetSpriteWidth()
        {
            return this.width;
        }
    }
}
