/*
 * A dropdown option that carries an integer id beside its text; its image comes from a given
 * sprite or from a web download started at construction. In that case DownloadComplete sets the
 * image later, after the option is already listed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DDOptionIdent : Dropdown.OptionData, IDownloadableSprite
{
    public int id { get; set; }

    public DDOptionIdent(string text, int id) : base(text)
    {
        this.id = id;
    }

    public DDOptionIdent(string text, Sprite sprite, int id) : base(text, sprite)
    {
        this.id = id;
    }

    public DDOptionIdent(string text, string imageUrl, int id) : base(text)
    {
        this.id = id;
        // The download runs on the shared request coroutine host, and this option is passed as the
        // receiver of the finished sprite.
        Hlp.Request.StartCoroutine(Hlp.Request.DownloadWebImage(imageUrl, this));
    }

    public void DownloadComplete(Sprite sprite)
    {
        image = sprite;
    }

    public int GetSpriteHeight()
    {
        return 0;
    }

    public int GetSpriteWidth()
    {
        return 0;
    }
}
