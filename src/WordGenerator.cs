/*
 * GenerateWord replaces the blocks and the Target list, and index points at the next Target to
 * clear; ClearOne moves index on and, past the last block, tells GameManager and destroys the
 * word. Show and Hide set isShown and isHidden, which CanClear combines. The AudioSource is taken
 * in Awake, so PlaySound needs Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using CalnoFen;
using DG.Tweening;

/// <summary>
/// One word on the road: a Block per character, cleared in order by the key of each block's colour.
/// </summary>
public class WordGenerator : MonoBehaviour
{
	public Block blockPrefab;
	public float spacing = 1f;

	List<Target> targets = new List<Target>();
	/// <summary>
	/// Position of the next target; when it equals targets.Count the word is done.
	/// </summary>
	int index;
	bool isShown;
	bool isHidden;
	AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	public Target NowTarget {
		get {
			// Null once every target is cleared.
			return index < targets.Count ? targets[index] : null;
		}
	}

	public bool IsDone {
		get {
			return index >= targets.Count;
		}
	}

	public bool CanClear {
		get {
			return isShown && !isHidden;
		}
	}

	public void GenerateWord(string word, Vector2 pos)
	{
		// Old blocks are destroyed first, so calling this again replaces the word instead of
		// adding to it.
		foreach (Target old in targets) {
			Destroy(old.target.gameObject);
		}
		targets.Clear();
		index = 0;
		for (int i = 0; i < word.Length; i++) {
			Block block = Instantiate(blockPrefab, transform);
			// With spacing 1 and pos zero, the third character goes at local x 2.
			block.transform.localPosition = new Vector3(pos.x + i * spacing, pos.y, 0);
			block.key = word[i].ToString();
			// The block's id comes from GameManager, and the Target below copies it.
			block.id = GameManager.Instance.GetNextItemId();
			block.usePic = Singleton<GlobalVar>.Instance.generateMode == GenerateMode.Picture;
			block.generator = this;
			block.RandomSprite();

			Target target = new Target();
			target.id = block.id;
			target.target = block;
			targets.Add(target);
		}
		// Marks the word shown at once but leaves isHidden as it was.
		isShown = true;
	}

	/// <summary>
	/// Animated, the word scales up from zero after the delay and can be cleared once it is full size.
	/// </summary>
	public void Show(bool isAnimate = false, float delayTime = 0f)
	{
		gameObject.SetActive(true);
		isHidden = false;
		if (!isAnimate) {
			isShown = true;
			return;
		}
		// Not clearable while animating: isShown returns only when the scale tween ends, delayTime
		// plus 0.3 seconds later.
		isShown = false;
		transform.localScale = Vector3.zero;
		foreach (Target target in targets) {
			target.target.Scale();
		}
		transform.DOScale(Vector3.one, 0.3f).SetDelay(delayTime).OnComplete(delegate () {
			isShown = true;
		});
	}

	public void Hide()
	{
		isHidden = true;
		gameObject.SetActive(false);
	}

	public void ClearOne(bool destroyWhenDone = true)
	{
		// Must not be called once IsDone is true, as targets[index] is then out of range and
		// throws.
		targets[index].target.gameObject.SetActive(false);
		index++;
		// With destroyWhenDone false, the finished word stays in place with IsDone true and
		// GameManager is not told.
		if (IsDone && destroyWhenDone) {
			GameManager.Instance.OnDestroyWordGenerator(this);
			Destroy(gameObject);
		}
	}

	public void PlaySound(float pitch)
	{
		audioSource.pitch = pitch;
		audioSource.Play();
	}
}
