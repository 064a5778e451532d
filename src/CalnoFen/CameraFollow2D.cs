/*
 * Moves this object with the player so that it keeps the offset it had at Start. The x or y axis
 * can each be locked in place.
 */
using DG.Tweening;
using CalnoFen;
using UnityEngine;

namespace CalnoFen
{
    public class CameraFollow2D : Singleton<CameraFollow2D>
    {
        public GameObject player;

        private Vector3 offset;

        public bool isFixX;

        public bool isFixY;

        bool enableFollow = true;
        public bool EnableFollow
        {
            set {
                enableFollow = value;
            }
            get {
                return enableFollow;
            }
        }

        void Start () {

            // The offset is captured only once. Later moves of this object are overwritten on the
            // next LateUpdate.
            offset = transform.position - player.transform.position;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the player's movement for this frame has already
        /// been applied.
        /// </summary>
        void LateUpdate () {

            if (!EnableFollow)
                return;

            Vector3 target_pos = player.transform.position + offset;
            // A locked axis keeps this object's current value in place of the target value.
            if (isFixX)
            {
                target_pos.x = transform.position.x;
            }

            if (isFixY)
            {
                target_pos.y = transform.position.y;
            }

            transform.position = target_pos;
        }
    }
}
