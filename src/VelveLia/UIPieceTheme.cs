/*
 * Serializable struct holding a string id and separate white and black Sprite arrays.
 */
using System;
using UnityEngine;

namespace VelveLia
{
    [Serializable]
    public struct UIPieceTheme
    {
        public string id;
        public Sprite[] whitePieces;
        public Sprite[] blackPieces;
    }
}
