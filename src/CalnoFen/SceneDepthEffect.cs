/*
 * Depth-based image effect. It sends depthPower to its shader on each render and makes the main
 * camera produce a depth texture.
 */
using UnityEngine;

namespace CalnoFen
{
    public class SceneDepthEffect : BaseEffect
    {
        [Range(0, 1)]
        public float depthPower = 1;

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                material.SetFloat("_DepthPower", depthPower);

                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }

        protected override void Update()
        {
            // Set every frame on Camera.main, which may not be the camera this component is on.
            Camera.main.depthTextureMode = DepthTextureMode.Depth;
            // Clamped to 0..5, which is wider than the inspector's 0..1 range.
            depthPower = Mathf.Clamp(depthPower, 0f , 5f);
        }
    }
}
