/*
 * Data containers for dialogue text. The asset holds an array of entries, and each entry has a
 * level_limit and four string arrays.
 */
using UnityEngine;
using CalnoFen;
using System;

namespace CalnoFen
{
    [Serializable]
    public class AllGameTalk : ScriptableObject
    {
        public GameTalk[] talks;
        
        public AllGameTalk()
        {
            // Empty rather than null, so a new asset can be iterated before any entries are added.
            talks = new GameTalk[0];
        }
    }

    [Serializable]
    public class GameTalk
    {
        public int level_limit;
        public string[] zhang_talks;
        public string[] li_talks;
        public string[] zeng_talks;
        public string[] gao_talks;
    }
}
