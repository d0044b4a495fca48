// Small working replacement of the maker's EduUtils library (written from its callers):
// MainGameScript, the base of every game's main script, and how a game ends.
using System;
using UnityEngine;

namespace EduUtils.Interface {
    public class MainGameScript : MonoBehaviour {
        // The host listens here and stops the game; the argument is the score (1 won, 0 lost).
        public static event Action<int> GameOver;

        public bool gameIsDead { get; private set; }

        // Ends the game once: 1 = won, 0 = lost.
        public void die(int score) {
            if (gameIsDead) return;
            gameIsDead = true;
            Debug.Log(score > 0 ? "Game over: won" : "Game over: lost");
            if (GameOver != null) GameOver(score);
        }
    }
}
