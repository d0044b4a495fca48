// Small working replacement of the maker's EduUtils library (written from its callers): SoundManager
// and SoundClip. Clips are "played" silently: a clip counts as playing for its length.
using UnityEngine;

namespace EduUtils.Sound {
    public class SoundClip {
        readonly AudioClip clip;
        float playedAt = float.NegativeInfinity;

        internal SoundClip(AudioClip clip) {
            this.clip = clip;
        }

        public float Length => clip.length;

        internal bool IsPlaying => UnityEngine.Time.time < playedAt + Length;

        public void Play() { playedAt = UnityEngine.Time.time; }
    }

    public class SoundManager {
        static SoundManager instance;

        static SoundManager() { EngineHost.Resetting += reset; }

        public static SoundManager getInstance() { return instance ?? (instance = new SoundManager()); }

        // Drops the manager (a game calls it before setting up its sounds).
        public static void reset() { instance = null; }

        public SoundClip addSound(AudioClip clip, string channel) {
            return new SoundClip(clip);
        }

        public void Play(SoundClip clip) { clip.Play(); }

        public bool IsPlaying(SoundClip clip) { return clip.IsPlaying; }
    }
}
