/*
 * Serializable struct pairing a ColorName key with a Unity Color value.
 */
using UnityEngine;
using System;

namespace SeldaLor
{
	[Serializable]
	public struct ColorInfo
	{
		public ColorName id;
		public Color color;
	}
}
