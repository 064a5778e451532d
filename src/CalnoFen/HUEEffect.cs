/*
 * Hue, saturation and value effect. It sends its three fields to the shader on each render and
 * clamps them every frame.
 */
using UnityEngine;

namespace CalnoFen
{
    public class HUEEffect : BaseEffect
    {
        [Range(0.0f, 360)]
        public float hueShift = 1;
        public float saturationAmount = 1;
        public float val = 1;

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetFloat("_HueShift", hueShift);
                material.SetFloat("_Sat", saturationAmount);
                material.SetFloat("_Val", val);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        protected override void Update()
        {
            // Hue is kept in 0..360, and the other two fields in -2..2. For example, a saturation
            // of 3 becomes 2 on the next frame.
            hueShift = Mathf.Clamp(hueShift, 0f, 360);
            saturationAmount = Mathf.Clamp(saturationAmount, -2f, 2f);
            val = Mathf.Clamp(val, -2f, 2f);
        }
    }
}
