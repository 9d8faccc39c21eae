// Stand-in for the Unity engine (not rebuilt): the legacy Animation component and its states, and the particle kinds, as plain state; nothing moves by itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // States advance with the frames (Engine.Tick): a state whose wrap mode is Once (or Default) stops
    // when its clip's length has passed, Loop and PingPong play on, ClampForever holds the last frame.
    // With no art the clips are empty unless the host gives them a length (AddClip).
    public sealed class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> s_All = new List<Animation>();
        readonly List<AnimationState> m_States = new List<AnimationState>();
        readonly List<AnimationState> m_Queue = new List<AnimationState>();

        public Animation()
        {
            s_All.Add(this);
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
                if (!st.enabled) continue;
                st.time += dt * st.speed;
                WrapMode mode = st.wrapMode == WrapMode.Default ? wrapMode : st.wrapMode;
                if ((mode == WrapMode.Once || mode == WrapMode.Default) && st.time >= st.length)
                {
                    st.enabled = false;
                    st.time = 0f;
                }
            }
            if (wasPlaying && !isPlaying && m_Queue.Count > 0)
            {
                AnimationState next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Play(next.name);
            }
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        // A state for each name asked for (clips are art, which is not here).
        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        AnimationState State(string name)
        {
            if (name == null) return null;
            foreach (AnimationState s in m_States)
                if (s.name == name) return s;
            AnimationState st = new AnimationState(name);
            st.wrapMode = wrapMode;
            m_States.Add(st);
            return st;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s.enabled;
            return false;
        }

        public bool Play()
        {
            return Play(clip == null ? "" : clip.name);
        }

        public bool Play(string animation)
        {
            foreach (AnimationState s in m_States)
                s.enabled = false;
            AnimationState st = State(animation);
            st.enabled = true;
            st.time = 0f;
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation);
        }

        public AnimationState PlayQueued(string animation)
        {
            return PlayQueued(animation, QueueMode.CompleteOthers);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState st = State(animation);
            if (!isPlaying || queue == QueueMode.PlayNow) Play(animation);
            else m_Queue.Add(st);
            return st;
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return PlayQueued(animation);
        }

        public void Stop()
        {
            m_Queue.Clear();
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_States)
                s.time = 0f;
        }

        public void Rewind(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) s.time = 0f;
        }

        public void Sample()
        {
        }

        public void Blend(string animation)
        {
        }

        public void Blend(string animation, float targetWeight, float fadeLength)
        {
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState st = State(newName);
            st.clip = clip;
            if (clip != null && clip.wrapMode != WrapMode.Default) st.wrapMode = clip.wrapMode;
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s.clip;
            return null;
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
            speed = 1f;
            weight = 1f;
        }

        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public AnimationClip clip { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }

        public float normalizedTime
        {
            get { return length == 0f ? 0f : time / length; }
            set { time = value * length; }
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;

        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }

        public void Play()
        {
            m_Playing = true;
        }

        public void Play(bool withChildren)
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Clear()
        {
        }

        public void Emit(int count)
        {
        }

        public void Simulate(float t)
        {
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 worldVelocity { get; set; }
        public bool enabled { get; set; } = true;
        public int particleCount { get { return 0; } }

        public void Emit()
        {
        }

        public void Emit(int count)
        {
        }

        public void ClearParticles()
        {
        }
    }

    public sealed class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }

    public sealed class ParticleRenderer : Renderer
    {
    }
}
