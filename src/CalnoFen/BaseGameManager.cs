/*
 * Subclasses override the hooks: handlers run only when a new state is set, and Update always
 * calls HandleInput before HandleLogic. PlayBgm and StopBgm use the AudioSource that Start caches
 * from the same object, so they only work after Start has run.
 */
using UnityEngine;

namespace CalnoFen
{
    /// <summary>
    /// Game flow base: entering a state calls its handler; each frame handles input, then logic.
    /// The background music plays on the AudioSource of the same object.
    /// </summary>
    public class BaseGameManager : MonoBehaviour
    {
        public enum State
        {
            /// <summary>
            /// None is the starting value and has no handler, so setting it only records the state.
            /// </summary>
            None,
            Home,
            LevelStart,
        }

        State gameState = State.None;
        bool isSlowMove;
        AudioSource bgmSource;

        public State GameState
        {
            get
            {
                return gameState;
            }
            set
            {
                // Setting the current state again returns at once, so OnHome or OnLevelStart is
                // never run twice in a row for the same state.
                if (gameState == value)
                    return;
                // The field is set before the handler runs, so a handler that reads GameState
                // already sees the new state.
                gameState = value;
                if (value == State.Home)
                    OnHome();
                else if (value == State.LevelStart)
                    OnLevelStart();
            }
        }

        public bool IsSlowMove
        {
            get
            {
                return isSlowMove;
            }
            set
            {
                isSlowMove = value;
            }
        }

        /// <summary>
        /// A subclass that overrides Start must call base.Start, or bgmSource is never set and the
        /// music methods fail.
        /// </summary>
        protected virtual void Start()
        {
            bgmSource = GetComponent<AudioSource>();
        }

        protected virtual void OnHome()
        {
        }

        protected virtual void OnLevelStart()
        {
        }

        protected virtual void HandleInput()
        {
        }

        protected virtual void HandleLogic()
        {
        }

        void Update()
        {
            HandleInput();
            HandleLogic();
        }

        public AudioClip GetSound(string name)
        {
            // The name is a path under the Resources folder's Sounds directory; for example,
            // "clear" loads "Sounds/clear", the clip GameScene gives the word prefab.
            return Resources.Load<AudioClip>("Sounds/" + name);
        }

        public void PlayBgm(string name)
        {
            bgmSource.clip = GetSound(name);
            bgmSource.Play();
        }

        public void StopBgm()
        {
            bgmSource.Stop();
        }
    }
}
