/*
 * Drives one coloured tile that shows either a text label or a picture. Its `id` (1–3) picks the
 * label or picture colour from `colors`, and `sprite_id` (1–3) picks the background sprite from
 * `GameManager.sprites` and the picture key from `GlobalVar.spriteKeys`. `RandomSprite` sets
 * `sprite_id` before `Start` draws the tile. `Update` then reapplies the text or picture every
 * frame, so later changes to `key`, `id` or `extraSprite` appear on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Block : MonoBehaviour
{
	/// <summary>
	/// Indexed by `id - 1` or `sprite_id - 1`, so index 0, 1 and 2 belong to ids 1, 2 and 3.
	/// </summary>
	public static Color[] colors = {
	new Color(0.23137255f, 0.4862745f, 0.7529412f),		// #3B7CC0, 蓝色
	new Color(0.31764707f, 0.69411767f, 0.5411765f),	// #51B18A, 绿色
	new Color(0.92156863f, 0.4f, 0.49411765f)			// #EB667E, 红色
	};

	public string key;
	/// <summary>
	/// Color makes `RandomSprite` choose a sprite id different from `id`. Normal keeps them equal
	/// and hides the picture square in `UpdateText`.
	/// </summary>
	protected Type _type = Type.Color;
	public int id = 1;
	public int sprite_id = 1;
	[System.NonSerialized] [HideInInspector]
	public bool usePic;
	public Sprite extraSprite;

	SpriteRenderer sr;
	TextMeshPro textMesh;
	SpriteRenderer square;

	Animator animator;

	TrailRenderer trail;

	[System.NonSerialized] [HideInInspector]
	public WordGenerator generator;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
		textMesh = transform.Find("Text").GetComponent<TextMeshPro>();
		square = transform.Find("Square").GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		trail = GetComponent<TrailRenderer>();
	}

	public void Idle()
	{
		animator.Play("Idle");
	}

	public void Scale()
	{
		animator.Play("Scale");
	}

	/// <summary>
	/// In Color mode, `id` is removed from {1,2,3}, and the integer `Random.Range(0, 2)` picks
	/// index 0 or 1 of the two ids left. For example, id 2 leaves {1,3}, so `sprite_id` becomes 1
	/// or 3, never 2.
	/// </summary>
	public void RandomSprite()
	{
		if (_type == Type.Color) {
			List<int> all_ids = new List<int>() {
				1, 2, 3
			};
			all_ids.Remove(id);
			sprite_id = all_ids[Random.Range(0, 2)];
			all_ids.Clear();
		} else {
			sprite_id = id;
		}
	}

	public void UpdateTexture()
	{
		sr.sprite = GameManager.Instance.sprites[sprite_id - 1];
	}

	public enum Type {
		Normal,
		Color
	}

	/// <summary>
	/// Does nothing when the object has no TrailRenderer. Enabling also recolours the trail and
	/// rerolls its length.
	/// </summary>
	public void EnableStrial(bool isEnable)
	{
		if (!trail) {
			return;
		}
		trail.enabled = isEnable;
		if (isEnable) {
			UpdateTrail();
		}
	}

	public void UpdateTrail()
	{
		if (!trail) {
			return;
		}
		// The trail follows the sprite colour (`sprite_id`), not the label colour (`id`). Its
		// lifetime is rerolled between 0.7 and 1 second.
		Color color = colors[sprite_id - 1];
		trail.startColor = color;
		trail.time = Random.Range(0.7f, 1f);
	}

	public string GetSpriteKey()
	{
		return GlobalVar.spriteKeys[sprite_id - 1];
	}

	/// <summary>
	/// The child reference is looked up again if it is missing. A non-null `extraSprite` replaces
	/// the localized picture lookup, which uses the key for `sprite_id`.
	/// </summary>
	public void UpdateText()
	{
		if (usePic) {
			if (!square) {
				square = transform.Find("Square").GetComponent<SpriteRenderer>();
			}

			if (extraSprite == null) {
				square.sprite = CalnoFen.LanguageSpriteScriptObject.GetTargetSprite(CalnoFen.Singleton<GlobalVar>.Instance.lSpriteItemKey, GetSpriteKey());
			} else {
				square.sprite = extraSprite;
			}
			// The picture is tinted with the `id` colour, while the background follows
			// `sprite_id`. After `RandomSprite` in Color mode, these two colours differ.
			square.color = GetTextColor();
			if (_type == Type.Normal) {
				square.gameObject.SetActive(false);
			}
		} else {
			if (!textMesh) {
				textMesh = transform.Find("Text").GetComponent<TextMeshPro>();
			}
			textMesh.color = GetTextColor();
			textMesh.text = key;
		}
	}

	/// <summary>
	/// Besides returning the `id` colour, this also sets it on the text mesh, even when the picture
	/// path is in use.
	/// </summary>
	public Color GetTextColor()
	{
		if (!textMesh) {
			textMesh = transform.Find("Text").GetComponent<TextMeshPro>();
		}
		Color color = colors[id - 1];
		textMesh.color = color;
		return color;
	}

	/// <summary>
	/// Shows only one of the Square and Text children, chosen by `usePic`, then draws the tile
	/// once.
	/// </summary>
	void Start()
	{
		if (usePic) {
			square.gameObject.SetActive(true);
			textMesh.gameObject.SetActive(false);
		} else {
			square.gameObject.SetActive(false);
			textMesh.gameObject.SetActive(true);
		}
		UpdateTexture();
		UpdateText();
	}

	void Update()
	{
		UpdateText();
	}
}
