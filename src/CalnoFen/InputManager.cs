/*
 * Each frame, calls the handler registered for every key pressed down that frame, passing that
 * key, so one handler can serve several keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalnoFen
{
    public class InputManager : Singleton<InputManager>
    {
        /// <summary>
        /// A key has at most one handler, and assigning a key again replaces the old one; adding or
        /// removing keys from inside a handler changes the dictionary during the loop, and the
        /// enumeration then throws.
        /// </summary>
        public Dictionary<KeyCode, Action<KeyCode>> on_key_down_dict = new Dictionary<KeyCode, Action<KeyCode>>();

        void Update()
        {
            foreach (KeyValuePair<KeyCode, Action<KeyCode>> pair in on_key_down_dict)
            {
                if (Input.GetKeyDown(pair.Key))
                {
                    pair.Value(pair.Key);
                }
            }
        }
    }
}
