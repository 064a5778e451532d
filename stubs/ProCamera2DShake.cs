// Stand-in for ProCamera2D's shake extension (Com.LuisPedroFonseca.ProCamera2D): a camera
// component that moves its camera by random offsets within a preset's strength for the preset's
// duration, then puts it back.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	/// <summary>
	/// Update jitters around the position saved when a shake starts from rest; starting another
	/// mid-shake swaps preset and timer but keeps that position.
	/// </summary>
	public class ShakePreset
	{
		public string name;
		public float duration;
		public Vector2 strength;
	}

	public class ProCamera2DShake : MonoBehaviour
	{
		static ProCamera2DShake instance;
		public List<ShakePreset> ShakePresets = new List<ShakePreset>();
		ShakePreset shaking;
		Vector3 origin;
		float remaining;

		public static ProCamera2DShake Instance {
			get {
				if (instance == null) instance = FindObjectOfType(typeof(ProCamera2DShake)) as ProCamera2DShake;
				return instance;
			}
		}

		public void Shake(string presetName)
		{
			ShakePreset preset = ShakePresets.Find(p => p.name == presetName);
			if (preset == null) {
				Debug.LogWarning("No shake preset named " + presetName);
				return;
			}
			if (shaking == null) origin = transform.localPosition;
			shaking = preset;
			remaining = preset.duration;
		}

		public void StopShaking()
		{
			if (shaking == null) return;
			shaking = null;
			transform.localPosition = origin;
		}

		void Update()
		{
			if (shaking == null) return;
			remaining -= Time.deltaTime;
			if (remaining <= 0) {
				StopShaking();
				return;
			}
			Vector2 s = shaking.strength;
			transform.localPosition = origin + new Vector3(Random.Range(-s.x, s.x), Random.Range(-s.y, s.y), 0);
		}
	}
}
