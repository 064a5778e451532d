/*
 * Holds the current score as a scene singleton, with every write going through the clamping
 * setter.
 */
using UnityEngine;

namespace CalnoFen
{
    public class ScoreManager : Singleton<ScoreManager>
    {
        int nowScore;

        /// <summary>
        /// Held within 0..GlobalVar.MAX_SCORE.
        /// </summary>
        public int NowScore
        {
            get
            {
                return nowScore;
            }
            set
            {
                // For example, -5 is stored as 0, and anything above GlobalVar.MAX_SCORE is stored
                // as MAX_SCORE.
                nowScore = Mathf.Clamp(value, 0, GlobalVar.MAX_SCORE);
            }
        }
    }
}
