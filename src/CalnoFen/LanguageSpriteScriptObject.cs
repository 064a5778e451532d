/*
 * Maps a string key to a sprite for the current country. A ScriptableObject loaded from Resources
 * holds items; each item holds per-country sprites. `GetTargetSprite` finds the item by key and
 * asks it for the sprite matching `Helper.GetCountryKey()`. `LaunguageSprite` applies the result
 * to its own SpriteRenderer or UI Image.
 */
using UnityEngine;

namespace CalnoFen {
	[System.Serializable]
	public class LSpriteKind {
		public string key;
		public Sprite sprite;
	}

	[System.Serializable]
	public class LSpriteItem {
		public string key;
		public LSpriteKind[] kinds;
		/// <summary>
		/// Linear search; the first kind whose key equals `country` wins, and null comes back when
		/// none matches.
		/// </summary>
		public Sprite GetSprite(string country)
		{
			Sprite sprite = null;
			foreach (LSpriteKind l in kinds) {
				if (country == l.key) {
					sprite = l.sprite;
					break;
				}
			}
			return sprite;
		}
	}

	[CreateAssetMenu(menuName = "Language/SpriteItem")]
	public class LanguageSpriteScriptObject : ScriptableObject
	{
		public LSpriteItem[] spriteItems;

		/// <summary>
		/// Loads the asset at `fileKey` on every call, then returns the country sprite of the first
		/// item whose key matches. It returns null when no item matches.
		/// </summary>
		public static Sprite GetTargetSprite(string fileKey, string key)
		{
			LanguageSpriteScriptObject lData = Resources.Load<LanguageSpriteScriptObject>(fileKey);

			foreach (LSpriteItem sprite in lData.spriteItems) {
				if (sprite.key == key) {
					return sprite.GetSprite(Helper.GetCountryKey());
				}
			}
			return null;
		}

	}

	public class LaunguageSprite : MonoBehaviour
	{
		public string key;
		void Start()
		{
			UpdateSprite();
		}

		/// <summary>
		/// Keeps the current sprite when the lookup gives null. A SpriteRenderer takes precedence
		/// over a UI Image.
		/// </summary>
		public void UpdateSprite()
		{
			Sprite sprite = LanguageSpriteScriptObject.GetTargetSprite(Singleton<GlobalVar>.Instance.lSpriteItemKey, key);
			if (sprite == null) {
				return;
			}
			SpriteRenderer sprite_renderer = GetComponent<SpriteRenderer>();
			if (sprite_renderer != null) {
				sprite_renderer.sprite = sprite;
				return ;
			}
			UnityEngine.UI.Image img = GetComponent<UnityEngine.UI.Image>();
			if (img != null) {
				img.sprite = sprite;
				return ;
			}
		}
	}
}
