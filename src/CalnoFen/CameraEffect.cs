/*
 * Acts as a lazily created plain C# singleton that attaches image effect components to one camera
 * and starts their tweens. The camera is taken from Camera.main when the instance is first read.
 * SetMainCamera can replace it, and every later call works on whichever camera is held at that
 * moment. Each effect method fetches or adds its component, assigns a shader found by name, sets
 * the starting value and then hands the tween to the component.
 */
using UnityEngine;
using DG.Tweening;

namespace CalnoFen
{
    public class CameraEffect
    {
        /// <summary>
        /// Created on first access, and Init runs right then. Camera.main must exist at that
        /// moment, or main_camera stays null until SetMainCamera is called.
        /// </summary>
        public static CameraEffect Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CameraEffect();
                    instance.Init();
                }
                return instance;
            }
        }

        public Camera CurrentCamera
        {
            get
            {
                return main_camera;
            }
        }

        static CameraEffect instance = null;

        Camera main_camera;

        public CameraEffect()
        {
            
        }

        void Init()
        {
            main_camera = Camera.main;
        }

        /// <summary>
        /// Reuses an effect component that is already on the camera, so repeated calls don't stack
        /// duplicate components.
        /// </summary>
        T GetOrAddComponent<T>() where T:Component
        {
            T effectComponent = main_camera.gameObject.GetComponent<T>();
            if (effectComponent == null)
                effectComponent = main_camera.gameObject.AddComponent<T>();

            return effectComponent;
        }

        public void SetMainCamera(Camera _camera)
        {
            main_camera = _camera;
        }

        public void Gray(float time, float from, float to)
        {
            GrayEffect effect = GetOrAddComponent<GrayEffect>();

            // Shader.Find returns null when the shader is not found. In that case GrayEffect's
            // OnRenderImage copies the frame unchanged.
            effect.curShader = Shader.Find("Pure/GrayEffect");
            effect.grayScaleAmount = from;
            effect.GrayTo(time, to);
        }

        public GrayEffect GetGrayEffect()
        {
            return main_camera.gameObject.GetComponent<GrayEffect>();
        }

        public void CircleIn(float time, float from, float to, Vector2 pos, TweenCallback callback = null)
        {
            CircleEffect effect = GetOrAddComponent<CircleEffect>();
            effect.curShader = Shader.Find("Pure/CircleEffect");
            effect._amount = from;
            effect.pos_x = pos.x;
            effect.pos_y = pos.y;

            effect.Act(time, to, callback);
        }

        public void CircleInWithWorldPosition(Vector3 world_position, float time, float from, float to, TweenCallback callback = null)
        {
            Vector3 viewport_pos = main_camera.WorldToViewportPoint(world_position);
            // Shifts viewport coordinates from 0..1 so that the screen centre becomes 0, which
            // matches CircleEffect's -0.5..0.5 ranges. For example, viewport (0.75, 0.5) becomes
            // (0.25, 0).
            Vector2 center = new Vector2(viewport_pos.x - 0.5f, viewport_pos.y - 0.5f);

            CircleIn(time, from, to, center, callback);
        }

        public void MaskIn(Texture2D texture, float from, float to, float time, Ease ease = Ease.Linear, TweenCallback callback = null)
        {
            MaskEffect effect = GetOrAddComponent<MaskEffect>();
            effect.curShader = Shader.Find("Pure/MaskEffect");
            effect.BlendTexture = texture;
            effect.Act(from, to, time, ease, callback);
        }

        public void Blur(float from, float to, float time, TweenCallback callback = null)
        {
            BlurEffect effect = GetOrAddComponent<BlurEffect>();
            effect.curShader = Shader.Find("Pure/BlurEffect");
            effect._blur = from;

            effect.Act(time, to, callback);
        }

        public void WideScreen(float height, float time, TweenCallback callback = null)
        {
            ClipEffect effect = GetOrAddComponent<ClipEffect>();
            effect.curShader = Shader.Find("Pure/ClipEffect");

            // Puts every edge back to 1 first, so the tween on the top edge starts from 1 and not
            // from the value a previous call left.
            effect.Reset();

            effect.Wide(height, time, callback);
        }

        /// <summary>
        /// Sets the blur value directly, with no tween and no callback.
        /// </summary>
        public void Blur(float num)
        {
            BlurEffect effect = GetOrAddComponent<BlurEffect>();
            effect.curShader = Shader.Find("Pure/BlurEffect");
            effect._blur = num;
        }

        public void DestroyEffect<T>() where T: Component
        {
            T effect = main_camera.gameObject.GetComponent<T>();
            // Uses Unity's object truth test, so nothing happens when the component is absent.
            // Destroy removes the component at the end of the frame.
            if(effect)
            {
                MonoBehaviour.Destroy(effect);
            }
        }
        
    }
}
