// Stand-in for UnityEngine's animation, particle, audio and Android bridge types: no clips, particles or
// sound; they record what they are told (state played, playing or not) so scripts and tests can see it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;

        /// <summary>The state last given to Play (stand-in only: there are no clips).</summary>
        public string playedState { get; private set; }

        public void Play(string stateName)
        {
            playedState = stateName;
        }
    }

    public class AnimationEvent
    {
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Every clip lasts one second.</summary>
        public float length
        {
            get { return 1; }
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_End;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        /// <summary>From Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.time < m_End); }
        }

        public void Play()
        {
            if (clip != null)
            {
                m_Playing = true;
                m_End = Time.time + clip.length;
            }
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    /// <summary>
    /// The Java side: static fields live in one store by class and field name, set with SetStatic
    /// (by whoever plays the device) and read with GetStatic; an unset field reads as default.
    /// </summary>
    public class AndroidJavaObject
    {
        private static readonly Dictionary<string, object> Statics = new Dictionary<string, object>();

        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            return Statics.TryGetValue(m_ClassName + "." + fieldName, out value) ? (T)value : default(T);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Statics[m_ClassName + "." + fieldName] = value;
        }
    }
}
