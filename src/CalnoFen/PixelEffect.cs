/*
 * Image effect that passes a single Offset value to its shader on each render and keeps it within
 * 4..512.
 */
using UnityEngine;


namespace CalnoFen
{
    public class PixelEffect : BaseEffect
    {
        [Range(4, 512)]
        public float Offset = 128;

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetFloat("_Offset", Offset);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        protected override void Update()
        {
            // The Range attribute limits only the inspector. This clamp also covers values set
            // from code.
            Offset = Mathf.Clamp(Offset, 4, 512f);
        }
    }
}
