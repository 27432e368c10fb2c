/*
 * Serializable struct pairing a SpriteName key with a Unity Sprite.
 */
using UnityEngine;
using System;

namespace SeldaLor
{
	[Serializable]
	public struct SpriteInfo
	{
		public SpriteName id;
		public Sprite sprite;
	}
}
