/*
 * Blur-strength effect. It tweens blurScaleAmount up to super_amount or back to 0 and sends it as
 * _Strength on each render.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class RadiaEffect : BaseEffect
    {
        [Range(0.0f, 10.0f)]
        public float super_amount = 0f;

        [Range(0.0f, 10.0f)]
        public float blurScaleAmount = 0f;

        /// <summary>
        /// Holds the running tween, so Blur and Normal can stop it before starting another one.
        /// </summary>
        private Tween tween;

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetFloat("_Strength", blurScaleAmount);
                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        protected override void Update()
        {
            blurScaleAmount = Mathf.Clamp(blurScaleAmount, 0f, 10f);
        }

        public void Blur(float time = 1.0f)
        {
            if(tween != null)
            {
                // Kill(false) stops the tween without completing it, so the value stays where it
                // was. The new tween then continues from there.
                tween.Kill(false);
                tween = null;
            }

            // The target is super_amount. Update clamps the result to 0..10, so a larger
            // super_amount stops at 10.
            tween = DOTween.To(()=> {
                return blurScaleAmount;
            }, x => {
                blurScaleAmount = x;
            }, super_amount, time);
        }

        public void Normal(float time = 1.0f)
        {
            if (tween != null)
            {
                tween.Kill(false);
                tween = null;
            }

            // Tweens back to 0 from wherever blurScaleAmount currently is.
            tween = DOTween.To(() => {
                return blurScaleAmount;
            }, x => {
                blurScaleAmount = x;
            }, 0f, time);
        }
    }
}
