/*
 * These tests play the game through its singletons with simulated time and key presses. Begin
 * resets the engine and builds the game scene. Hit waits for the front word to become clearable
 * and then presses a key. ToLevel clears the seven home characters and waits for the level. Every
 * test shares static engine and singleton state, so parallel test runs are disabled for the
 * assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using CalnoFen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	const string RankUrl = "http://rank.example/Rank/ColorSee/get_rank_info.php";

	/// <summary>
	/// Colour ids 1, 2 and 3 map to the left, up and right arrows. Any other id throws an index
	/// error.
	/// </summary>
	static KeyCode Key(int id) => new[] { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow }[id - 1];

	static GameManager Begin(bool pictures = false, string[] words = null)
	{
		Engine.Reset();
		GameManager gm = GameScene.Build(pictures);
		// When no words are passed, the scene's default list is used.
		RoadGenerator.Instance.words = words ?? GameScene.words;
		Engine.Run(1f);
		return gm;
	}

	// The key of the current target's colour, once its word can be cleared.
	static void Hit(bool right = true)
	{
		// This waits at most 120 frames of 1/60 s, which is two seconds. A wrong key uses id % 3 +
		// 1, which is always another colour: 3 becomes 1 and 1 becomes 2.
		for (int i = 0; i < 120 && !GameManager.Instance.word_queue.Peek().CanClear; i++) Engine.Step(1f / 60);
		int id = GameScene.NowTarget().id;
		GameScene.Press(Key(right ? id : id % 3 + 1));
	}

	static GameManager ToLevel(bool pictures = false, string[] words = null)
	{
		GameManager gm = Begin(pictures, words);
		// Seven hits clear the seven home characters. The 2.5 s that follow let the level start.
		for (int i = 0; i < 7; i++) Hit();
		Engine.Run(2.5f);
		return gm;
	}

	[Fact]
	public void HomeCharactersAreClearedInTurnByTheirColourThenTheLevelStarts()
	{
		GameManager gm = Begin();
		Assert.Equal(BaseGameManager.State.Home, gm.GameState);
		Target first = GameScene.NowTarget();
		Hit(false);
		// A wrong key on the home screen leaves the same target in place.
		Assert.Same(first, GameScene.NowTarget());
		for (int i = 0; i < 7; i++) {
			Assert.Equal("给你点颜色瞧瞧"[i].ToString(), GameScene.NowTarget().target.key);
			Hit();
		}
		Assert.Null(GameScene.NowTarget());
		Engine.Run(1f);
		Assert.Equal(BaseGameManager.State.LevelStart, gm.GameState);
		Assert.Equal(10, gm.word_queue.Count);
	}

	[Fact]
	public void RightKeysScoreByComboShowTheLabelShakeTwoCharacterWordsAndBringTheNextWord()
	{
		// The road is built from a single two-character word.
		GameManager gm = ToLevel(words: new[] { "红色" });
		TMPro.TextMeshProUGUI label = ((CombotUpdater)UnityEngine.Object.FindObjectOfType(typeof(CombotUpdater))).textMesh;
		Engine.Press(Key(GameScene.NowTarget().id));
		Engine.Run(2f / 60);
		// Two frames after the press, the camera has moved away from its resting position.
		Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
		Engine.Run(1.5f);
		// With no press for 1.5 s, the bar drains below 0.8. The next right key refills it above
		// 0.9.
		Assert.True(BarController.Instance.fillImg.fillAmount < 0.8f);
		WordGenerator next = gm.need_show_word_queue.Peek();
		Assert.False(next.gameObject.activeSelf);
		Hit();
		Assert.True(next.gameObject.activeSelf);
		Assert.True(BarController.Instance.fillImg.fillAmount > 0.9f);
		Hit();
		Assert.Equal("", label.text);
		Hit();
		Assert.Equal("x4", label.text);
		Assert.Equal(4, ScoreManager.Instance.NowScore);
		Hit();
		// The score rises from 4 to 6, so this hit is worth 2 at the current combo.
		Assert.Equal(6, ScoreManager.Instance.NowScore);
	}

	[Fact]
	public void AWrongKeyOrTimeOutShowsTheFrozenFailMenuUploadsTheScoreAndContinueResumes()
	{
		GameScene.StartRankServer();
		ToLevel();
		Hit();
		Hit();
		// The wrong key comes after two right keys, so a score of 2 is uploaded.
		Hit(false);
		Engine.Run(2f);
		Assert.True(UIManager.Instance.failMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("\"score\":2", new WWW(RankUrl).text);
		GameScene.Continue();
		Assert.False(UIManager.Instance.failMenu.activeSelf);
		Assert.Equal(0, ScoreManager.Instance.NowScore);
		Hit();
		Assert.Equal(1, ScoreManager.Instance.NowScore);
		// With no input, the fail menu is still hidden after 5.5 s but has appeared by 7.5 s.
		Engine.Run(5.5f);
		Assert.False(UIManager.Instance.failMenu.activeSelf);
		Engine.Run(2f);
		Assert.True(UIManager.Instance.failMenu.activeSelf);

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the ad message can be found. It is restored once the loop
		// ends.
		Console.SetOut(log);
		// Each pass checks that no ad has been logged yet, then fails again. The ad therefore
		// appears only on the fourth failure and is counted once.
		for (int failures = 3; failures <= 4; failures++) {
			Assert.DoesNotContain("full-screen ad", log.ToString());
			GameScene.Continue();
			Hit(false);
			Engine.Run(2f);
		}
		Console.SetOut(console);
		Assert.Contains("full-screen ad", log.ToString());
		Assert.Equal(1, AdsManager.GetInstance().AdsTime);
	}

	[Fact]
	public void ClearingTheRoadStartsTheNextRoundAndRestartStartsTheLevelAgain()
	{
		GameManager gm = ToLevel();
		WordGenerator[] first = gm.word_queue.ToArray();
		while (gm.word_queue.Count > 0) Hit();
		Engine.Run(1.5f);
		Assert.Equal(2, RoadGenerator.Instance.levelNum);
		Assert.Equal(10, gm.word_queue.Count);
		// The next round has a fresh set of ten words, none reused from the first round.
		Assert.Empty(gm.word_queue.Intersect(first));
		Hit();
		GameScene.Restart();
		Assert.Equal(1, RoadGenerator.Instance.levelNum);
		Assert.Equal(0, ScoreManager.Instance.NowScore);
		Assert.Equal(10, gm.word_queue.Count);
	}

	[Fact]
	public void NowRankPlacesTheScoreInTheListFromTheRankServer()
	{
		GameScene.StartRankServer();
		foreach (var (user, score) in new[] { ("a", 5), ("b", 3), ("a", 1) }) {
			WWWForm form = new WWWForm();
			form.AddField("user_id", user);
			form.AddField("score", score);
			// Three scores are uploaded for two users. The two-entry RankInfo below, with 5 first,
			// reflects this.
			Assert.Null(new WWW("http://rank.example/Rank/ColorSee/upload_rank.php", form).error);
		}
		GameManager gm = Begin();
		// NowRank stays 100 both before the list arrives and after it does, until the score
		// reaches the list. Four hits then place it second.
		Assert.Equal(100, gm.NowRank);
		for (int i = 0; i < 7; i++) Hit();
		Engine.Run(2.5f);
		Assert.Equal(2, gm.RankInfo.Count);
		Assert.Equal(5, gm.RankInfo[0]["score"].AsInt);
		Assert.Equal(100, gm.NowRank);
		for (int i = 0; i < 4; i++) Hit();
		Assert.Equal(2, gm.NowRank);
	}

	[Fact]
	public void PictureModeShowsTheCountrysPictureInTheTextColour()
	{
		ToLevel(pictures: true);
		Block block = GameScene.NowTarget().target;
		SpriteRenderer square = block.transform.Find("Square").GetComponent<SpriteRenderer>();
		Assert.True(square.gameObject.activeSelf);
		Assert.False(block.transform.Find("Text").gameObject.activeSelf);
		Assert.Equal(block.GetSpriteKey() + "_cn", square.sprite.name);
		Assert.Equal(Block.colors[block.id - 1], square.color);
		// Switching the language takes effect on the next frame and changes the sprite suffix from
		// _cn to _en.
		Resources.Load<AppInfo>("AppInfo").language = AppInfo.Language.English;
		Engine.Step(1f / 60);
		Assert.Equal(block.GetSpriteKey() + "_en", square.sprite.name);
	}

	[Fact]
	public void BlocksShowTheirCharacterInTheirColourOverAnotherAndTrailBySpriteId()
	{
		GameManager gm = ToLevel();
		// Every block under the first five words is checked.
		foreach (Block block in gm.word_queue.Take(5).SelectMany(w => Enumerable.Range(0, w.transform.childCount).Select(i => w.transform.GetChild(i).GetComponent<Block>()))) {
			TMPro.TextMeshPro text = block.transform.Find("Text").GetComponent<TMPro.TextMeshPro>();
			Assert.Equal(block.key, text.text);
			Assert.Equal(Block.colors[block.id - 1], text.color);
			Assert.NotEqual(block.id, block.sprite_id);
			// The trail is coloured by sprite_id, while the text uses id.
			block.EnableStrial(true);
			Assert.True(block.GetComponent<TrailRenderer>().enabled);
			Assert.Equal(Block.colors[block.sprite_id - 1], block.GetComponent<TrailRenderer>().startColor);
		}
	}

	[Fact]
	public void EscapeQuits()
	{
		Begin();
		GameScene.Press(KeyCode.Escape);
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void CombotScoreRisesAtEachThreshold()
	{
		GameManager gm = Begin();
		// Each pair is either the last combo count before a threshold or the first count at it,
		// together with the expected score. For example, 9 gives 2 and 10 gives 3.
		foreach (var (times, score) in new[] { (3, 1), (4, 2), (9, 2), (10, 3), (24, 3), (25, 4), (39, 4), (40, 5), (59, 5), (60, 6) }) {
			gm.CombotTimes = times;
			Assert.Equal(score, gm.CombotScore);
		}
	}

	[Fact]
	public void DifficultyShortensTheTimeLimitAtEachScoreThreshold()
	{
		GameManager gm = ToLevel(words: new[] { "红" });
		// Each pair sets the score before one hit, with the combo reset, and gives the expected
		// time limit afterwards. For example, 18 leaves 5 s and 19 leaves 3 s.
		foreach (var (before, limit) in new[] { (18, 5f), (19, 3f), (49, 2.5f), (79, 2f), (129, 1.8f), (179, 1.5f) }) {
			ScoreManager.Instance.NowScore = before;
			gm.CombotTimes = 0;
			Hit();
			Assert.Equal(limit, gm.maxTime);
		}
	}

	[Fact]
	public void NextItemIdIsNeverTheSameThreeTimesRunning()
	{
		GameManager gm = Begin();
		// 3000 draws give a large sample for checking the range and the rule against three
		// identical ids in a row.
		int[] ids = Enumerable.Range(0, 3000).Select(i => gm.GetNextItemId()).ToArray();
		Assert.All(ids, id => Assert.InRange(id, 1, 3));
		Assert.DoesNotContain(Enumerable.Range(2, ids.Length - 2), i => ids[i] == ids[i - 1] && ids[i] == ids[i - 2]);
	}
}
