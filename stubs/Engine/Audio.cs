// Stand-in for part of the Unity engine: AudioSource and AudioClip (silent; playback position is simulated with Time.deltaTime).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// Unity's AudioClip has no public constructor (clips come from assets or
        /// AudioClip.Create); here a clip is only a name and a length, with a negative length
        /// raised to zero.
        /// </summary>
        public AudioClip(string name, float length) { this.name = name; this.length = Math.Max(0f, length); }
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        [NoClone] bool playing, paused;
        [NoClone] float _time;

        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Assigning another clip stops the source, as in Unity.
        public AudioClip clip
        {
            get => _clip;
            set { if (!ReferenceEquals(value, _clip)) { playing = paused = false; _time = 0f; } _clip = value; }
        }
        public bool isPlaying => playing;
        public float time
        {
            get => _time;
            set => _time = _clip == null ? 0f : Mathf.Clamp(value, 0f, _clip.length);
        }

        public void Play()
        {
            if (_clip == null) return;
            if (!paused) _time = 0f;
            playing = true; paused = false;
        }
        public void Stop() { playing = paused = false; _time = 0f; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }

        internal override void OnEngineAwake() { if (playOnAwake && enabled) Play(); }

        internal void Advance(float dt)
        {
            if (!playing || _clip == null) return;
            _time += dt;
            if (_time < _clip.length) return;
            if (loop && _clip.length > 0f) _time %= _clip.length;
            else Stop();
        }
    }
}
