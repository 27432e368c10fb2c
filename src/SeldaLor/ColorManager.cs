using System.Collections.Generic;
using UnityEngine;

namespace SeldaLor
{
    /// <summary>
    /// UI colours by ColorName and the board colour themes. Theme i is the pair boardLight[i]
    /// (light squares) and boardDark[i] (dark squares).
    /// </summary>
    public class ColorManager : MonoBehaviour
    {
        public Color defaultColor = Color.white;
        public ColorInfo[] uiColors = new ColorInfo[0];
        public Color[] boardLight = new Color[0];
        public Color[] boardDark = new Color[0];
        protected Dictionary<ColorName, Color> uiColorsMap;

        // Singleton
        public static ColorManager Instance;

        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of ColorManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// The map is built on first use, so colours the host fills after Awake still count.
        /// </summary>
        public Color GetColor(ColorName id)
        {
            if (uiColorsMap == null)
            {
                uiColorsMap = new Dictionary<ColorName, Color>();
                foreach (ColorInfo it in uiColors)
                {
                    uiColorsMap[it.id] = it.color;
                }
            }
            Color color;
            return uiColorsMap.TryGetValue(id, out color) ? color : defaultColor;
        }

        /// <summary>
        /// {light, dark} of theme index; an index outside the themes gives theme 0.
        /// </summary>
        public Color[] GetBoardTheme(int index)
        {
            int count = Mathf.Min(boardLight.Length, boardDark.Length);
            if (count == 0)
            {
                return new Color[] { Color.white, Color.black };
            }
            if (index < 0 || index >= count)
            {
                index = 0;
            }
            return new Color[] { boardLight[index], boardDark[index] };
        }

        public Color[][] BoardThemes()
        {
            Color[][] themes = new Color[Mathf.Min(boardLight.Length, boardDark.Length)][];
            for (int i = 0; i < themes.Length; i++)
            {
                themes[i] = GetBoardTheme(i);
            }
            return themes;
        }
    }
}
