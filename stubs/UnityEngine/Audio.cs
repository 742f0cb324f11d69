// Stand-in for Unity's AudioSource and AudioClip: nothing is heard; a source that starts to play prints
// `sound CLIP` once it is audible (still playing at the frame's animation step, not paused, volume above 0),
// so a source started and stopped within one frame prints nothing. Playback runs on unscaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host side: a clip of the given name and length in seconds.</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        [NonSerialized] bool playing, paused;
        [NonSerialized] float position;
        [NonSerialized] int startFrame;
        [NonSerialized] long announce;
        static long playCount;

        void OnEnable()
        {
            if (playOnAwake)
                Begin();
        }

        void OnDisable() { Stop(); }

        public bool isPlaying { get { return playing && !paused; } }

        /// <summary>Plays the clip from its start; a source that is off or on an inactive object does not play.</summary>
        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
                Begin();
        }

        void Begin()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            position = 0f;
            startFrame = Time.frameCount;
            announce = ++playCount;
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0f;
            announce = 0;
        }

        public void Pause()
        {
            if (playing) paused = true;
        }

        public void UnPause() { paused = false; }

        internal static void AdvanceAll()
        {
            foreach (AudioSource s in Engine.Components<AudioSource>())
            {
                if (!s.isPlaying || s.startFrame == Time.frameCount) continue;
                if (s.clip == null) { s.Stop(); continue; }
                s.position += Time.unscaledDeltaTime * Math.Abs(s.pitch);
                if (s.position < s.clip.length) continue;
                if (s.loop && s.clip.length > 0)
                    s.position %= s.clip.length;
                else
                    s.Stop();
            }
        }

        internal static void Announce()
        {
            var due = new List<AudioSource>();
            foreach (AudioSource s in Engine.Components<AudioSource>())
                if (s.announce > 0 && s.isPlaying && s.volume > 0f && s.clip != null)
                    due.Add(s);
            due.Sort((a, b) => a.announce.CompareTo(b.announce));
            foreach (AudioSource s in due)
            {
                s.announce = 0;
                Engine.Print("sound " + s.clip.name);
            }
        }
    }
}
