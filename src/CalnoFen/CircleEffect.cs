/*
 * Full-screen circle effect. Each render sends a centre offset and an amount to its shader, and
 * Act tweens that amount.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class CircleEffect : BaseEffect
    {
        [Range(-0.5f, 0.5f)]
        public float pos_x = 0;

        [Range(-0.5f, 0.5f)]
        public float pos_y = 0;

        [Range(-0.2f, 2f)]
        public float _amount = 1f;

        protected override void Start()
        {
            base.Start();

            // Screen size in pixels is sent to the material only here, at Start.
            Vector2 size = Helper.ScreenSize();
            material.SetInt("_ScreenWidth", (int)size.x);
            material.SetInt("_ScreenHeight", (int)size.y);
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            // Without a shader, the frame is copied through unchanged.
            if (curShader != null)
            {
                material.SetFloat("_Amount", _amount);
                material.SetFloat("_PosX", pos_x);
                material.SetFloat("_PosY", pos_y);
                
                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        public void Act(float time, float final_value, TweenCallback callback = null, Ease ease = Ease.Linear)
        {
            // Tweens from the current _amount, so callers set the start value first, as
            // CameraEffect.CircleIn does.
            var tween = DOTween.To(() => _amount, x => _amount = x, final_value, time);
            tween.SetAutoKill();
            tween.SetEase(ease);

            if (callback != null)
            {
                tween.OnComplete(callback);
            }
        }
    }
}
