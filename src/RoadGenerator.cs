using System;
using System.Collections.Generic;
using UnityEngine;
using CalnoFen;

/// <summary>
/// Lays a round's words along the road, each a clone of the word prefab with a random word.
/// </summary>
public class RoadGenerator : Singleton<RoadGenerator>
{
	public WordGenerator wordPrefab;
	public string[] words;
	public int wordCount = 10;
	public float spacing = 2f;
	public int levelNum = 1;

	List<WordGenerator> generators = new List<WordGenerator>();

	public void Generate(Action<WordGenerator> callback)
	{
		for (int i = 0; i < wordCount; i++) {
			WordGenerator generator = Instantiate(wordPrefab, transform);
			generator.transform.localPosition = new Vector3(0, i * spacing, 0);
			generator.GenerateWord(words[UnityEngine.Random.Range(0, words.Length)], Vector2.zero);
			generators.Add(generator);
			callback(generator);
		}
	}

	public void Clean()
	{
		foreach (WordGenerator generator in generators) {
			Destroy(generator.gameObject);
		}
		generators.Clear();
	}

	public void ResetLevel()
	{
		levelNum = 1;
	}

	public void NextRound()
	{
		levelNum++;
	}
}
