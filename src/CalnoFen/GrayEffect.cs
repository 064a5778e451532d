/*
 * Grayscale image effect. grayScaleAmount is kept in 0..1 and sent as _LuminosityAmount on each
 * render. GrayTo tweens it, and Normal and Gray set it to 0 or 1 at once.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class GrayEffect : BaseEffect
    {
        [Range(0.0f, 1.0f)]
        public float grayScaleAmount = 1.0f;

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetFloat("_LuminosityAmount", grayScaleAmount);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        protected override void Update()
        {
            // Clamped every frame, so values set outside 0..1 from the inspector or by GrayTo are
            // pulled back to the nearest bound.
            grayScaleAmount = Mathf.Clamp(grayScaleAmount, 0f, 1f);
        }

        public void GrayTo(float time, float final_value)
        {
            // Tweens from the current value. An earlier GrayTo that is still running is not
            // stopped, so both tweens write to grayScaleAmount.
            DOTween.To(() => grayScaleAmount, x => grayScaleAmount = x, final_value, time).SetEase(Ease.Linear);
        }

        public void Normal()
        {
            grayScaleAmount = 0f;
        }

        public void Gray()
        {
            grayScaleAmount = 1f;
        }
    }
}
