// Stand-in for UnityEngine.UI: the UI components keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
        protected bool useLegacyMeshGeneration { get; set; } = true;

        // The mesh Unity would build for this graphic; nothing asks for it here.
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        /// <summary>
        /// Unity divides the sprite rect by the image's pixels-per-unit and also sets anchorMax to
        /// anchorMin; this stub copies the rect size unchanged and leaves the anchors alone.
        /// </summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null)
                rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }

        // No font here: each character is taken as half the font size wide; the longest line counts.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n'))
                    longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * 0.5f;
            }
        }
    }

    /// <summary>
    /// Unlike Unity's Button, this stub handles no pointer or submit events, so onClick runs only
    /// when something invokes it directly.
    /// </summary>
    public class Button : UIBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : UIBehaviour
    {
        [SerializeField] bool m_IsOn;

        /// <summary>
        /// Only stores the flag; Unity's Toggle also notifies its group and fires onValueChanged.
        /// </summary>
        public bool isOn { get => m_IsOn; set => m_IsOn = value; }
    }

    public class InputField : UIBehaviour
    {
        [SerializeField] string m_Text = string.Empty;

        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    public class Scrollbar : UIBehaviour
    {
        [SerializeField] float m_Value;

        /// <summary>
        /// Clamps as Unity does, but raises no onValueChanged event.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content { get => m_Content; set => m_Content = value; }
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] float m_Spacing;

        // Stacks the active children down from this group's top edge, each by its height, m_Spacing apart.
        public void SetLayoutVertical()
        {
            float y = transform is RectTransform self ? self.sizeDelta.y * 0.5f : 0f;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                var rt = child as RectTransform;
                if (rt == null || !child.gameObject.activeSelf)
                    continue;
                float h = rt.sizeDelta.y;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y - h * 0.5f);
                y -= h + m_Spacing;
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Draws nothing here; keeps its colour.
    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;

        public void Clear() { verts.Clear(); indices.Clear(); }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
                stream.Add(verts[i]);
        }
    }
}
