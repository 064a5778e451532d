/*
 * Mask transition effect. It sends a texture and a scale factor to its shader on each render, and
 * Act tweens the scale factor between two given values.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class MaskEffect : BaseEffect
    {
        [SerializeField]
        private Texture2D blendTexture;
        [Range(0, 100)]
        public float _ScaleFactor = 1f;

        /// <summary>
        /// Write-only. The texture is read only in OnRenderImage.
        /// </summary>
        public Texture2D BlendTexture
        {
            set
            {
                blendTexture = value;
            }
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetTexture("_MaskTex", blendTexture);
                material.SetFloat("_ScaleFactor", _ScaleFactor);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        public void Act(float from, float to, float time, Ease ease = Ease.Linear, TweenCallback callback = null)
        {
            // Sets the start value before tweening, so the tween always runs from 'from' to 'to',
            // whatever value was held before.
            _ScaleFactor = from;
            Tween tween = DOTween.To(() => { return _ScaleFactor; }, x => { _ScaleFactor = x; }, to, time);
            tween.SetAutoKill();
            tween.SetEase(ease);

            if (callback != null)
                tween.OnComplete(callback);
        }

        protected override void Update()
        {
            // Clamped to 0..100 every frame. This also limits values set from code, which the
            // Range attribute does not.
            _ScaleFactor = Mathf.Clamp(_ScaleFactor, 0f, 100f);
        }
    }
}
