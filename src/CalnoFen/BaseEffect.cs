using UnityEngine;

namespace CalnoFen
{
    /// <summary>
    /// A camera image effect: renders through a material made from curShader, or blits straight
    /// through when there is no shader.
    /// </summary>
    public class BaseEffect : MonoBehaviour
    {
        public Shader curShader;
        public Material curMaterial;

        protected Material material
        {
            get
            {
                if (curMaterial == null)
                {
                    curMaterial = new Material(curShader);
                }
                return curMaterial;
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (curShader != null)
            {
                Graphics.Blit(sourceTexture, destTexture, material);
            }
            else
            {
                Graphics.Blit(sourceTexture, destTexture);
            }
        }
    }
}
