// Stand-in for Unity: sprites, renderers, text meshes, audio and the Animator with named states.
// Nothing is drawn or heard; the state is kept so the host can print it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder named after what it shows.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        /// <summary>
        /// Only the name is copied, while Unity's copy constructor also takes the shader and all
        /// property values.
        /// </summary>
        public Material(Material source) { name = source == null ? "" : source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material("Default");
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component { }

    /// <summary>A blank placeholder named after its sound.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized]
        private bool m_playing;

        /// <summary>
        /// Stays true until Stop, even for a clip that does not loop, whereas Unity's isPlaying
        /// turns false once such a clip ends.
        /// </summary>
        public bool isPlaying { get { return m_playing && enabled && clip != null; } }

        /// <summary>A disabled source plays nothing, as in Unity.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_playing = true;
            if (clip != null)
            {
                Host.PlayedClips.Add(clip.name);
            }
        }

        public void Stop()
        {
            m_playing = false;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_normalizedTime;

        public bool IsName(string name) { return m_name == name; }

        /// <summary>Time in the state over its length; past 1 once a clip with no next state ends.</summary>
        public float normalizedTime { get { return m_normalizedTime; } }
    }

    /// <summary>
    /// Named states, each with a length, an optional next state and its behaviours. A state that
    /// ends moves on to its next one, calling OnStateExit and OnStateEnter.
    /// </summary>
    public class Animator : Behaviour
    {
        private class State
        {
            public float length;
            public string next;
            public StateMachineBehaviour[] behaviours;
        }

        private Dictionary<string, State> m_states = new Dictionary<string, State>();
        [NonSerialized]
        private string m_current;
        [NonSerialized]
        private float m_time;
        [NonSerialized]
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        /// <summary>Host side: declares a state, as the animator controller would.</summary>
        public void AddState(string name, float length, string next = null, params StateMachineBehaviour[] behaviours)
        {
            m_states[name] = new State { length = length, next = next, behaviours = behaviours };
        }

        public string currentState { get { return m_current; } }

        public void Play(string stateName)
        {
            if (!m_states.ContainsKey(stateName))
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            leave();
            enter(stateName);
        }

        /// <summary>
        /// Any name is accepted, and a name never set reads as false with no message, whereas Unity
        /// warns when the parameter is not in the controller.
        /// </summary>
        public void SetBool(string name, bool value) { m_bools[name] = value; }

        public bool GetBool(string name)
        {
            bool v;
            return m_bools.TryGetValue(name, out v) && v;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s;
            float len = m_current != null && m_states.TryGetValue(m_current, out s) && s.length > 0 ? s.length : 1f;
            return new AnimatorStateInfo { m_name = m_current, m_normalizedTime = m_current == null ? 0 : m_time / len };
        }

        private void enter(string stateName)
        {
            m_current = stateName;
            m_time = 0;
            foreach (StateMachineBehaviour b in m_states[stateName].behaviours)
            {
                b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        private void leave()
        {
            if (m_current == null)
            {
                return;
            }
            foreach (StateMachineBehaviour b in m_states[m_current].behaviours)
            {
                b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        internal void tick(float dt)
        {
            if (m_current == null)
            {
                return;
            }
            State s = m_states[m_current];
            m_time += dt;
            foreach (StateMachineBehaviour b in s.behaviours)
            {
                b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            }
            if (s.next != null && m_current != null && m_time >= s.length && m_states[m_current] == s)
            {
                leave();
                enter(s.next);
            }
        }
    }
}
