// Stand-in for Unity's UI: Image, Text (one quad per character handed to its mesh effects),
// Button, Toggle and ToggleGroup, BaseMeshEffect and VertexHelper, and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>Placeholder sprites have no pixels, so the size stays as it is.</summary>
        public void SetNativeSize() { }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    /// <summary>Four vertices a quad, indexed as two triangles (0, 1, 2) and (2, 3, 0).</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_verts = new List<UIVertex>();
        private readonly List<int> m_indices = new List<int>();

        public int currentVertCount { get { return m_verts.Count; } }
        public int currentIndexCount { get { return m_indices.Count; } }

        public void AddUIVertexQuad(UIVertex[] quad)
        {
            int start = m_verts.Count;
            m_verts.AddRange(quad);
            m_indices.AddRange(new int[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_indices)
            {
                stream.Add(m_verts[i]);
            }
        }

        public void SetUIVertex(UIVertex vertex, int i) { m_verts[i] = vertex; }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_verts[i]; }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Text : Behaviour
    {
        public const float CharWidth = 10f;
        public const float LineHeight = 20f;
        [SerializeField]
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        /// <summary>
        /// Builds the mesh, one quad per character ('\n' too) from the top left of its line, runs
        /// the mesh effects on this object, and gives each character's left x.
        /// </summary>
        public float[] BuildGlyphLefts()
        {
            VertexHelper vh = new VertexHelper();
            float x = 0, y = 0;
            foreach (char ch in m_text)
            {
                vh.AddUIVertexQuad(new UIVertex[]
                {
                    new UIVertex { position = new Vector3(x, y) },
                    new UIVertex { position = new Vector3(x + CharWidth, y) },
                    new UIVertex { position = new Vector3(x + CharWidth, y - LineHeight) },
                    new UIVertex { position = new Vector3(x, y - LineHeight) },
                });
                x += CharWidth;
                if (ch == '\n')
                {
                    x = 0;
                    y -= LineHeight;
                }
            }
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                effect.ModifyMesh(vh);
            }
            float[] lefts = new float[m_text.Length];
            for (int i = 0; i < lefts.Length; i++)
            {
                UIVertex v = new UIVertex();
                vh.PopulateUIVertex(ref v, i * 4);
                lefts[i] = v.position.x;
            }
            return lefts;
        }
    }

    public class Button : Behaviour
    {
        [NonSerialized]
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour
    {
        /// <summary>
        /// allowSwitchOff is never read here, so turning off a group's only toggle that is on
        /// leaves none on. In Unity, a group that doesn't allow switching off keeps that toggle on.
        /// </summary>
        public bool allowSwitchOff;

        internal void notifyToggleOn(Toggle toggle)
        {
            foreach (Component c in Engine.s_components.ToArray())
            {
                Toggle other = c as Toggle;
                if (other != null && other != toggle && !other.m_destroyed && other.group == this && other.isOn)
                {
                    other.isOn = false;
                }
            }
        }
    }

    /// <summary>Turning one toggle of a group on turns the others off first.</summary>
    public class Toggle : Behaviour
    {
        [SerializeField]
        private bool m_isOn;
        public ToggleGroup group;
        [NonSerialized]
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (value == m_isOn)
                {
                    return;
                }
                if (value && group != null)
                {
                    group.notifyToggleOn(this);
                }
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
