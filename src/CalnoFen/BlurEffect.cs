/*
 * A camera blur whose strength, _blur, is copied into the material's _Blur property on every
 * rendered frame, and Act tweens _blur so the blur changes smoothly over time.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class BlurEffect : BaseEffect
    {
        public float _blur = 0f;

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                // The value is set just before each blit, so changes made by a running tween show
                // on the next frame.
                material.SetFloat("_Blur", _blur);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        /// <summary>
        /// Tweens from the current _blur to final_value over time seconds, then calls callback if
        /// one is given.
        /// </summary>
        public void Act(float time, float final_value, TweenCallback callback = null)
        {
            var tween = DOTween.To(() => _blur, x => _blur = x, final_value, time);
            tween.SetAutoKill();

            if (callback != null)
            {
                tween.OnComplete(callback);
            }
        }
    }
}
