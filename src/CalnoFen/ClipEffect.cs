/*
 * Full-screen clip effect. It sends four edge values to its shader on each render. Wide tweens
 * only _top, and the other three edges stay where they are.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class ClipEffect : BaseEffect
    {
        [Range(0f, 1f)]
        public float _left = 1;

        [Range(0f, 1f)]
        public float _right = 1;

        [Range(0f, 1f)]
        public float _top = 1;

        [Range(0f , 1f)]
        public float _down = 1;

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
            if (curShader != null)
            {
                material.SetFloat("_ClipLeft", _left);
                material.SetFloat("_ClipRight", _right);
                material.SetFloat("_ClipUp", _top);
                material.SetFloat("_ClipDown", _down);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        /// <summary>
        /// Sets every edge back to 1, which are also the fields' starting values.
        /// </summary>
        public void Reset()
        {
            _top = 1;
            _down = 1;
            _left = 1;
            _right = 1;
        }

        public void Wide(float height, float time, TweenCallback callback = null, Ease ease = Ease.Linear)
        {
            // The target is 1 minus height. For example, height 0.1 tweens _top from its current
            // value to 0.9.
            float final_top = 1 - height;

            Tween tween = DOTween.To(() => { return _top; }, x => { _top = x; }, final_top, time);
            tween.SetAutoKill();
            tween.SetEase(ease);

            // The callback is attached only when one is given. It fires when the tween finishes.
            if(callback != null)
            {
                tween.OnComplete(callback);
            }
        }
    }
}
