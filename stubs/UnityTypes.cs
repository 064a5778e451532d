// Stand-in for Unity's value types, time, input, screen, camera, rendering, sprite, animation,
// audio and attribute types (UnityEngine, UnityEngine.UI). It draws nothing and plays no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public static class Mathf
	{
		/// <summary>
		/// Math.Clamp throws when min is above max, unlike Unity's Mathf.Clamp, which does not
		/// throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// This never returns max, unlike Unity's float Range, which can.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum KeyCode { LeftArrow, RightArrow, UpArrow, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280×720, unlike Unity, which reports the real window.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Environment.MachineName;
	}

	public static class Application
	{
		public static void Quit() => Engine.Quitting = true;
	}

	public enum DepthTextureMode { None, Depth }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public DepthTextureMode depthTextureMode;

		public static Camera main => System.Linq.Enumerable.FirstOrDefault(Engine.Cameras());

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			Vector3 d = p - transform.position;
			return new Vector3(d.x / width + 0.5f, d.y / height + 0.5f, d.z);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { }
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetInt(string name, int value) => values[name] = value;
		public void SetTexture(string name, Texture value) => values[name] = value;
		public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
		public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? (Texture)v : null;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }

	public static class Graphics
	{
		// The renderer is not rebuilt: a blit draws nothing.
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Animator : Behaviour
	{
		// No animation is played: the state is only named.
		public void Play(string stateName) { }
	}

	public class TrailRenderer : Component
	{
		public bool enabled = true;
		public Color startColor;
		public float time;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		// Plays no sound.
		public void Play() { }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class ScriptableObject : Object { }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HideInInspectorAttribute : Attribute { }
	public class SerializeField : Attribute { }
	public class CreateAssetMenuAttribute : Attribute { public string menuName; }
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
		public float fillAmount = 1;
	}
}
