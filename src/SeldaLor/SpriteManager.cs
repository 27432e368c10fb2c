/*
 * Maps sprite ids to sprites assigned in the inspector, building the lookup in Awake and falling
 * back to defaultSprite for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldaLor
{
    public class SpriteManager : MonoBehaviour
    {
        public Sprite defaultSprite;
        public SpriteInfo[] uiSprites;
        protected Dictionary<SpriteName, Sprite> uiSpritesMap;

        // Singleton
        public static SpriteManager Instance;

        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of SpriteManager!");
            }
            Instance = this;
            Init();
        }

        private void Init()
        {
            uiSpritesMap = new Dictionary<SpriteName, Sprite>();
            for (int i = 0; i < uiSprites.Length; i++)
            {
                SpriteInfo it = uiSprites[i];
                // Dictionary.Add throws on a repeated id, so each entry in uiSprites needs a
                // distinct id.
                uiSpritesMap.Add(it.id, it.sprite);
            }
        }

        public Sprite GetSprite(SpriteName id)
        {
            if (!uiSpritesMap.ContainsKey(id))
                return this.defaultSprite;
            return uiSpritesMap[id];
        }
    }
}
