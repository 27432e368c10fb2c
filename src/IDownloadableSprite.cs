/*
 * Declares a Sprite completion callback and integer sprite height and width getters.
 */
using UnityEngine;

public interface IDownloadableSprite
{
	void DownloadComplete(Sprite sprite);
	int GetSpriteHeight();
	int GetSpriteWidth();
}
