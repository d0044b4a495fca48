// Small working replacement of the maker's EduUtils library (written from its callers): SoundManager
// and SoundClip. Clips are kept and "played" silently: a clip counts as playing for its length.
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound {
    public class SoundClip {
        // AudioClip has no real length here, so every clip lasts this long.
        const float NominalLength = 0.5f;

        readonly AudioClip clip;
        readonly string channel;
        float playedAt = float.NegativeInfinity;

        internal SoundClip(AudioClip clip, string channel) {
            this.clip = clip;
            this.channel = channel;
        }

        public float Length => NominalLength;

        internal bool IsPlaying => UnityEngine.Time.time < playedAt + Length;

        public void Play() { playedAt = UnityEngine.Time.time; }
    }

    public class SoundManager {
        static SoundManager instance;

        static SoundManager() { EngineHost.Resetting += reset; }

        readonly List<SoundClip> clips = new List<SoundClip>();

        public static SoundManager getInstance() { return instance ?? (instance = new SoundManager()); }

        // Drops the manager and its clips (a game calls it before setting up its sounds).
        public static void reset() { instance = null; }

        public SoundClip addSound(AudioClip clip, string channel) {
            SoundClip s = new SoundClip(clip, channel);
            clips.Add(s);
            return s;
        }

        public void Play(SoundClip clip) { clip.Play(); }

        public bool IsPlaying(SoundClip clip) { return clip.IsPlaying; }
    }
}
