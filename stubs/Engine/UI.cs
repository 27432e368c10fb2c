// Stand-in for Unity: UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.UI.Extensions. The widgets keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public enum OriginHorizontal { Left, Right }

        float m_FillAmount = 1f;
        public Sprite sprite;
        public bool preserveAspect, fillClockwise = true;
        public int fillOrigin;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // The sprite's rect size is used as is, whereas Unity divides it by the sprite's
            // pixels per unit over the canvas reference pixels per unit.
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        /// <summary>
        /// Nothing here handles pointer or submit events, so onClick runs only when invoked
        /// directly, whereas Unity's Button invokes it on a click.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }
    }

    public class InputField : Selectable
    {
        protected TouchScreenKeyboard m_Keyboard;
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        public Text captionText;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                // Unlike Unity's Dropdown, there is no onValueChanged event to raise after the
                // value changes.
                RefreshShownValue();
            }
        }

        /// <summary>The caption shows the selected option.</summary>
        public void RefreshShownValue()
        {
            OptionData o = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null) captionText.text = o?.text ?? "";
        }

        public void AddOptions(List<string> list)
        {
            foreach (string s in list) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// This is only a stored value and setting it moves no content, whereas in Unity it is
        /// derived from the content's position and moves it.
        /// </summary>
        public Vector2 normalizedPosition = Vector2.up;
        public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition.y = value; } }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight = -1;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained }

        public FitMode horizontalFit;
    }
}

namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : MaskableGraphic
    {
        public Sprite particleSprite;
        public Texture2D particleTexture;

        /// <summary>The particles take the texture of particleSprite.</summary>
        public void RefreshParticleSprite() { particleTexture = particleSprite != null ? particleSprite.texture : null; }
    }
}
