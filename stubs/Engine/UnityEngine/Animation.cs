// Stand-in for the Unity engine (not rebuilt): the legacy Animation component and its states, and the particle kinds, as plain state; nothing moves by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    // A state for each clip name asked for. There is no art, so every clip is empty: a state played
    // with wrap mode Once (or Default) ends at the next frame (Engine.Tick), a Loop state plays until
    // stopped; queued states follow when the playing ones end.
    public sealed class Animation : Behaviour
    {
        static readonly List<Animation> s_All = new List<Animation>();
        readonly List<AnimationState> m_States = new List<AnimationState>();
        readonly List<AnimationState> m_Queue = new List<AnimationState>();

        public Animation()
        {
            s_All.Add(this);
        }

        // A new start of the player knows no animations (the prefab templates' ones go with their cache).
        internal static void Clear()
        {
            s_All.Clear();
        }

        internal static void StepAll(float dt)
        {
            s_All.RemoveAll(a => a.m_Destroyed);
            foreach (Animation a in s_All.ToArray())
                if (a.m_GameObject != null && a.enabled && a.gameObject.activeInHierarchy) a.Step(dt);
        }

        void Step(float dt)
        {
            bool wasPlaying = isPlaying;
            foreach (AnimationState st in m_States)
            {
                if (!st.m_Enabled) continue;
                st.m_Time += dt * st.speed;
                if ((st.wrapMode == WrapMode.Once || st.wrapMode == WrapMode.Default) && st.m_Time >= st.length)
                {
                    st.m_Enabled = false;
                    st.m_Time = 0f;
                }
            }
            if (wasPlaying && !isPlaying && m_Queue.Count > 0)
            {
                AnimationState next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Play(next.m_Name);
            }
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        AnimationState State(string name)
        {
            if (name == null) return null;
            foreach (AnimationState s in m_States)
                if (s.m_Name == name) return s;
            AnimationState st = new AnimationState(name);
            m_States.Add(st);
            return st;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.m_Enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.m_Name == name) return s.m_Enabled;
            return false;
        }

        // The default clip: none, as no clip is assigned here.
        public bool Play()
        {
            return false;
        }

        public bool Play(string animation)
        {
            foreach (AnimationState s in m_States)
                s.m_Enabled = false;
            AnimationState st = State(animation);
            st.m_Enabled = true;
            st.m_Time = 0f;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public AnimationState PlayQueued(string animation)
        {
            AnimationState st = State(animation);
            if (!isPlaying) Play(animation);
            else m_Queue.Add(st);
            return st;
        }

        public void Stop()
        {
            m_Queue.Clear();
            foreach (AnimationState s in m_States)
            {
                s.m_Enabled = false;
                s.m_Time = 0f;
            }
        }

        public void Stop(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.m_Name == name)
                {
                    s.m_Enabled = false;
                    s.m_Time = 0f;
                }
        }

        // Applies the states' current times to the object; with empty clips there is nothing to apply.
        public void Sample()
        {
        }
    }

    public sealed class AnimationState
    {
        internal readonly string m_Name;
        internal bool m_Enabled;
        internal float m_Time;

        internal AnimationState(string name)
        {
            m_Name = name;
            speed = 1f;
        }

        public float speed { get; set; }
        public WrapMode wrapMode { get; set; }

        // The clip's length: clips are empty here.
        public float length { get { return 0f; } }

        public float normalizedTime
        {
            get { return 0f; }
            set { m_Time = value * length; }
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
    }

    public class ParticleEmitter : Component
    {
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public Vector3 localVelocity { get; set; }
    }
}
