/*
 * Switches the BaseEffect on this object between preset pairs of shader and material, chosen by an
 * enum. The current choice is kept in m_effect_type.
 */
using UnityEngine;

namespace CalnoFen
{
    public class EffectController : Singleton<EffectController>
    {
        public enum EffectType
        {
            Normal,
            Gray,
            Yellow,
            Drak,
            Pencle,
        }

        public Shader gray;
        public Shader yellow;
        public Shader dark;
        public Shader pencle;

        public Material gray_material;
        public Material yellow_material;
        public Material drak_material;
        public Material pencle_material;

        public EffectType m_effect_type = EffectType.Normal;

        private BaseEffect effect = null;

        public EffectController()
        {

        }

        private void Start()
        {
            // A BaseEffect must be on the same GameObject. ChangeCameraEffect dereferences effect,
            // so calls made before Start, or made without that component, fail.
            effect = GetComponent<BaseEffect>();
            ChangeEffect(EffectType.Normal);
        }

        void ChangeCameraEffect(Shader shader = null, Material material = null)
        {
            effect.curShader = shader;
            effect.curMaterial = material;
        }

        public void ChangeEffect(EffectType effect_type)
        {
            // Stored before the switch, so the field records the request even when the default
            // branch clears the effect.
            m_effect_type = effect_type;

            switch (effect_type) {
                case EffectType.Gray:
                    ChangeCameraEffect(gray, gray_material);
                    break;
                case EffectType.Drak:
                    ChangeCameraEffect(dark, drak_material);
                    break;
                case EffectType.Yellow:
                    ChangeCameraEffect(yellow, yellow_material);
                    break;
                case EffectType.Pencle:
                    ChangeCameraEffect(pencle, pencle_material);
                    break;
                // Normal, and any value not listed above, sets both the shader and the material to
                // null through the parameter defaults.
                default:
                    ChangeCameraEffect();
                    break;
            }
        }
    }
}
