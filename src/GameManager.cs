/*
 * Runs the colour-matching game. Arrow keys map to ids 1–3, and each press is checked against the
 * current target of the front word generator. A correct press clears one block, adds combo-based
 * score and restarts the timer window. A wrong press, or letting the timer reach `maxTime`, goes
 * to the failure path (score upload, optional interstitial ad, fail menu, pause). `RoadGenerator`
 * supplies the generators. In OneByOne mode they pass through `word_queue` (play order) and
 * `need_show_word_queue` (not yet revealed). The home screen reuses `word_queue` so its letters
 * are cleared the same way before the level starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using CalnoFen;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;

public class GameManager : BaseGameManager
{
	/// <summary>
	/// Filled lazily by `Instance` with the first GameManager found in the scene.
	/// </summary>
	protected static GameManager instance;
	/// <summary>
	/// The front entry is the generator that key presses are checked against. It is dequeued once
	/// that word is done.
	/// </summary>
	public Queue<WordGenerator> word_queue = new Queue<WordGenerator>();
	/// <summary>
	/// Generators created hidden and waiting to be revealed by `NextWord`, in generation order.
	/// </summary>
	public Queue<WordGenerator> need_show_word_queue = new Queue<WordGenerator>();
	public Transform homeItems;
	public Action OnClickRightEvent;
	public Action OnClickWrongEvent;

	WordGenerator defaultGenerator;

	/// <summary>
	/// OneByOne uses the two queues; Random uses `word_list` and takes whichever word matches the
	/// pressed id.
	/// </summary>
	protected Mode mode = Mode.OneByOne;
	protected List<WordGenerator> word_list = new List<WordGenerator>();

	public enum Mode {
		OneByOne,
		Random
	}

	bool newGamePlay = true;

	protected bool canInput = true;

	bool canAddTime;
	[Range(0f, 10f)]
	public float maxTime = ORIGIN_MAXTIME;
	const float ORIGIN_MAXTIME = 5f;
	protected float timer;
	protected bool isTimeUp;
	protected bool isRelive;
	protected bool isOnError;
	protected float pitchVol = 1f;
	private int combotTimes;
	protected float reliveTime = 5f;

	public Sprite[] sprites;
	public static string[] star_dict = new string[] {
		"BlueStar",
		"GreenStar",
		"RedStar"
	};

	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return instance;
		}
	}

	public bool CanInput {
		get {
			return canInput;
		}
		set {
			canInput = value;
		}
	}

	public bool IsRelive {
		get {
			return isRelive;
		}
		set {
			isRelive = value;
		}
	}

	public bool IsOnError {
		get {
			return isOnError;
		}
		set {
			isOnError = value;
		}
	}

	/// <summary>
	/// The event receives the size of an increase. Setting an equal or lower value, such as the
	/// reset to 0, raises nothing.
	/// </summary>
	public int CombotTimes {
		get {
			return combotTimes;
		}
		set {
			if (value > combotTimes && CombotChange != null) {
				CombotChange(value - combotTimes);
			}
			combotTimes = value;
		}
	}
	public event Action<int> CombotChange;

	/// <summary>
	/// Takes the highest threshold the combo has reached. For example, a combo of 12 passes 10 but
	/// not 25, giving 3 points; 60 or more gives 6.
	/// </summary>
	public int CombotScore {
		get {
			int score = 1;
			int[] scores = new int[] {1, 2, 3, 4 ,5 ,6};
			int[] keys = new int[] {0, 4, 10, 25, 40, 60};
			for (int i = keys.Length - 1; i >= 0; i--) {
				if (CombotTimes >= keys[i]) {
					score = scores[i];
					break;
				}
			}
			return score;
		}
	}

	protected CalnoFen.SimpleJSON.JSONNode rankInfo;
	public CalnoFen.SimpleJSON.JSONNode RankInfo {
		get {
			return rankInfo;
		}
	}

	/// <summary>
	/// Returns the 1-based position of the first entry whose score the current score reaches, or
	/// 100 when no entry is reached or nothing is loaded. For example, score 500 against entries
	/// 900, 600 and 400 gives rank 3.
	/// </summary>
	public int NowRank {
		get {
			if (RankInfo == null) {
				return 100;
			}
			// 1 ~ 100
			int rank = 100;
			int score = ScoreManager.Instance.NowScore;
			for (int i =0; i < RankInfo.Count; i++) {
				if (score >= RankInfo[i]["score"].AsInt) {
					rank = i + 1;
					break;
				}
			}
			return rank;
		}
	}


	protected override void Start()
	{
		base.Start();

		// Calls `GetInstance` on the data and ads singletons so they exist before the game starts.
		GameData.GetInstance();
		AdsManager.GetInstance();

		StartCoroutine("OnGameStart");
		AnalyticsManager.GetInstance().SetUserID(GameData.GetInstance().GetUserId());
	}

	/// <summary>
	/// Each home child receives one character of `home_str` by index, so the string must have at
	/// least `childCount` characters. The children are queued so home clicks go through
	/// `OnClickItem`.
	/// </summary>
	protected override void OnHome()
	{
		homeItems.gameObject.SetActive(true);
		string home_str = "给你点颜色瞧瞧";
		for (int i = 0; i < homeItems.childCount; i++) {
			WordGenerator generator = homeItems.GetChild(i).GetComponent<WordGenerator>();
			generator.GenerateWord(home_str[i].ToString(), Vector2.zero);
			word_queue.Enqueue(generator);
		}
		InitInput();
	}

	void OnRight()
	{
		timer = 0f;
	}


	/// <summary>
	/// Resets all per-run state, builds the road, reveals the first words and then enables input
	/// after the intro delay.
	/// </summary>
	protected override void OnLevelStart()
	{
		base.OnLevelStart();

		homeItems.gameObject.SetActive(false);		// 隐藏Home首页的Particle

		// Clears the repeat history so `GetNextItemId` begins a fresh run.
		lastItemStack.Clear();
		ResetPitchVol();
		CombotTimes = 0;
		CanInput = false;
		IsSlowMove = true;
		isRelive = false;

		need_show_word_queue.Clear();
		if (mode == Mode.OneByOne) {
			word_queue.Clear();
		} else if (mode == Mode.Random) {
			word_list.Clear();
		}
		ScoreManager.Instance.NowScore = 0;
		timer = 0f;
		maxTime = ORIGIN_MAXTIME;
		isTimeUp = false;
		canAddTime = false;
		RoadGenerator.Instance.ResetLevel();

		// Removing before adding keeps exactly one `OnRight` subscription across repeated level
		// starts.
		OnClickRightEvent -= OnRight;
		OnClickRightEvent += OnRight;

		// `Generate` must fill the queues before `StartGame` can reveal anything from them.
		Generate();
		InitInput();
		StartGame();
		StartCoroutine("LevelStart");
	}

	IEnumerator LevelStart()
	{
		// Clearing the rank data makes `NowRank` report 100 until the new response is parsed. A
		// null response leaves it cleared.
		rankInfo = null;
		yield return new WaitForEndOfFrame();
		BarController.Instance.UpdateBar(1f, false);
		UIManager.Instance.GetUIAnimator("GameMenu").Play("MoveDown");
		yield return new WaitForSeconds(1f);
		CanInput = true;
		canAddTime = true;
		StopBgm();
		PlayBgm("Game");
		StartCoroutine(Helper.GetRankInfo("http://rank.example/Rank/ColorSee/get_rank_info.php", (string info)=> {
			Debug.Log("info: " + info);
			if (info == null) {
				return;
			}
			rankInfo = RankController.Parse(info);
			Debug.Log("Count: " + rankInfo.Count);
		}));
	}

	/// <summary>
	/// The `ContainsKey` guards let this run from `OnHome` and from every level start without
	/// adding duplicate keys. Left, Up and Right map to ids 1, 2 and 3.
	/// </summary>
	void InitInput()
	{
		if (!InputManager.Instance.on_key_down_dict.ContainsKey(KeyCode.LeftArrow)) {
			InputManager.Instance.on_key_down_dict.Add(KeyCode.LeftArrow, delegate (KeyCode code)
			{
				ClickBtn(1);
			});
		}
		if (!InputManager.Instance.on_key_down_dict.ContainsKey(KeyCode.RightArrow)) {
			InputManager.Instance.on_key_down_dict.Add(KeyCode.RightArrow, delegate (KeyCode code)
			{
				ClickBtn(3);
			});
		}
		if (!InputManager.Instance.on_key_down_dict.ContainsKey(KeyCode.UpArrow)) {
			InputManager.Instance.on_key_down_dict.Add(KeyCode.UpArrow, delegate (KeyCode code)
			{
				ClickBtn(2);
			});
		}
	}

	void StartGame()
	{
		// Reveals up to five words with delays of 0.2, 0.4 … 1.0 seconds. `NextWord` returns
		// quietly once the hidden queue is empty.
		for (int i = 0; i < 5; i++) {
			NextWord(true, 0.2f * (i+1));
		}
	}

	/// <summary>
	/// Shows the oldest hidden generator, then removes it; an empty queue does nothing.
	/// </summary>
	public void NextWord(bool isAnimate = false, float delayTime = 0f)
	{
		if (need_show_word_queue.Count <= 0) {
			return ;
		}
		WordGenerator generator = need_show_word_queue.Peek();
		generator.Show(isAnimate, delayTime);
		need_show_word_queue.Dequeue();		
	}

	/// <summary>
	/// OnClickItem
	/// </summary>
	public void ClickBtn(int index)
	{
		// During a level, presses count only while `CanInput` is true. On the home screen they
		// always count, and in other states they are ignored.
		if (GameState == State.LevelStart && CanInput) {
			OnClickItem(index);
		} else if (GameState == State.Home) {
			OnClickItem(index);
		}
	}


	/// <summary>
	/// After one frame, scales each home child to 0.5 with a 0.1-second stagger, then enters the
	/// Home state.
	/// </summary>
	IEnumerator OnGameStart()
	{
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < homeItems.childCount; i++) {
			Transform target = homeItems.GetChild(i);
			target.DOScale(Vector3.one * 0.5f, 0.2f)
			.SetDelay(i * 0.1f);
		}
		GameState = State.Home;

	}

	/// <summary>
	/// Clears the road and any shake. The level is rebuilt only when the state is already
	/// LevelStart.
	/// </summary>
	public void Restart()
	{
		RoadGenerator.Instance.Clean();

		IsOnError = false;
		canAddTime = false;
		ProCamera2DShake.Instance.StopShaking();
		if (GameState == State.LevelStart) {
			OnLevelStart();
		}
	}

	/// <summary>
	/// `RoadGenerator` calls back once per new generator. In OneByOne mode, generation order
	/// becomes play order, and every generator starts hidden.
	/// </summary>
	public void Generate()
	{
		RoadGenerator.Instance.Generate(delegate (WordGenerator generator) {
			if (mode == Mode.OneByOne) {
				word_queue.Enqueue(generator);
				need_show_word_queue.Enqueue(generator);
				generator.Hide();
			} else if (mode == Mode.Random) {
				word_list.Add(generator);
			}
		});
	}

	public void OnDestroyWordGenerator(WordGenerator generator)
	{
	}

	/// <summary>
	/// Uses the highest score threshold reached. For example, score 95 reaches 80, so `maxTime`
	/// becomes 2. Below 20 it leaves `maxTime` unchanged.
	/// </summary>
	private void UpdateDifficulty()
	{
		int score = ScoreManager.Instance.NowScore;
		int[] keys = new int[] {20, 50, 80, 130, 180};
		float[] diffs = new float[] {3f, 2.5f, 2f, 1.8f, 1.5f};
		for (int i = keys.Length - 1; i >= 0; i--) {
			int key = keys[i];
			float diff = diffs[i];
			if (score >= key) {
				maxTime = diff;
				break;
			}
		}
	}

	/// <summary>
	/// Holds the current run of identical ids, so `Count` is the length of that run.
	/// </summary>
	protected Stack<int> lastItemStack = new Stack<int>();
	public int GetNextItemId()
	{
		// The integer `Random.Range(1, 4)` returns 1, 2 or 3.
		int next_id = UnityEngine.Random.Range(1, 4);
		if (lastItemStack.Count <= 0) {
			lastItemStack.Push(next_id);
			return next_id;
		}

		if (next_id != lastItemStack.Peek()) {
			lastItemStack.Clear();
			lastItemStack.Push(next_id);
			return next_id;
		}
		
		// A third equal draw in a row is replaced by one of the other two ids. For example, 2, 2,
		// then a drawn 2 becomes 1 or 3, so no id appears more than twice in a row.
		if (lastItemStack.Count >= 2) {
			lastItemStack.Clear();
			List<int> ids = new List<int>() {
				1, 2, 3
			};
			ids.Remove(next_id);

			next_id = ids[UnityEngine.Random.Range(0, ids.Count)];
			lastItemStack.Push(next_id);
			return next_id;
		} else {
			lastItemStack.Push(next_id);
			return next_id;
		}
	}

	/// <summary>
	/// Freezes input and the timer and fills the bar, then builds the next round after one second.
	/// </summary>
	private void OnLevelComplete()
	{
		CanInput = false;
		canAddTime = false;
		timer = 0f;
		BarController.Instance.UpdateBar(1f, false);
		StartCoroutine("NextLevel");
	
	}

	IEnumerator NextLevel()
	{
		yield return new WaitForSeconds(1f);
		// Clears the old road before advancing the round and regenerating, so the queues receive
		// only new generators.
		RoadGenerator.Instance.Clean();
		RoadGenerator.Instance.NextRound();
		Generate();
		StartGame();
		CanInput = true;
		canAddTime = true;
	}

	private void OnClickItem(int id)
	{
		if (GameState == State.LevelStart) { 
			if (mode == Mode.OneByOne) {
				if (word_queue.Count <= 0) {
					Debug.LogError(string.Format("Word_queue.Cout: {0}", word_queue.Count));
					return ;
				}
		
				Target target = word_queue.Peek().NowTarget;

				if (target == null) {
					return;
				}

				if (id == target.id) {
					// A matching press is ignored without penalty while the word cannot be
					// cleared.
					if (!word_queue.Peek().CanClear) {
						return ;
					}
					Block block = target.target;

					PlayClickParticle(block);
					// The score is added before `AddPitchVol` increments the combo, so this hit
					// scores at the combo reached by earlier hits.
					ScoreManager.Instance.NowScore += CombotScore;
					UpdateDifficulty();
					word_queue.Peek().ClearOne();
					word_queue.Peek().PlaySound(pitchVol);
					AddPitchVol();
					// Restarts the combo window. If no correct hit follows within half of
					// `maxTime`, pitch and combo reset.
					CancelInvoke("ResetPitchVol");
					Invoke("ResetPitchVol", maxTime / 2);

					// `OnClickRightEvent` includes `OnRight`, which restarts the timer for the
					// next word. The finished word is then dequeued and one more hidden word is
					// revealed, and the level completes once nothing is left.
					if (word_queue.Peek().IsDone) {
						// delegate
						if (OnClickRightEvent != null) {
							OnClickRightEvent();
						}

						Ripple.Instance.ApplyRipple(block.gameObject.transform.position);
						if (word_queue.Count > 0) {
							word_queue.Dequeue();
							NextWord(true, 0f);
							if (word_queue.Count <= 0) {
								OnLevelComplete();
							}
						}
					} else {
						ProCamera2DShake.Instance.Shake("Block");
					}
				} else {
					OnClickError();
				}
			} else if (mode == Mode.Random) {
				// Searches `word_list` for the first generator whose current target matches the
				// pressed id, unless `defaultGenerator` is already set. Random mode scores a flat
				// 1 point with pitch 1.
				Target target = null;
				WordGenerator gen = defaultGenerator;

				if (gen == null) {
					for (int i = 0; i < word_list.Count; i++) {
						WordGenerator generator = word_list[i];
						if (generator.NowTarget != null && id == generator.NowTarget.id) {
							target = generator.NowTarget;
							gen = generator;
							break;
						}
					}
				} else {
					target = gen.NowTarget;
				}

				if (target != null) {
					if (!gen.CanClear) {
						return ;
					}
					Block block = target.target;

					PlayClickParticle(block);
					ScoreManager.Instance.NowScore+= 1;
					gen.ClearOne();
					gen.PlaySound(1f);

					if (gen.IsDone) {
						word_list.Remove(gen);
						defaultGenerator = null;
					} else {
						ProCamera2DShake.Instance.Shake("Block");
					}
				} else {
					OnClickError();
				}
			}
		} else if (GameState == State.Home) {
			if (word_queue.Count <= 0) {
				Debug.LogError("word_queue count less than zero");
				return ;
			}
			
			Target target = word_queue.Peek().NowTarget;

			if (target == null) {
				Debug.Log("target == null");
				return;
			}

			if (id == target.id) {
				if (!word_queue.Peek().CanClear) {
					return ;
				}
				Block block = target.target;

				PlayClickParticle(block);

				word_queue.Peek().ClearOne(false);
				word_queue.Peek().PlaySound(pitchVol);
				Ripple.Instance.ApplyRipple(block.gameObject.transform.position);
				if (word_queue.Count > 0) {
					word_queue.Dequeue();
					if (word_queue.Count <= 0) {
						Helper.DelayCall(1f, delegate() {
							GameState = State.LevelStart;
						});
						return ;
					}
				}
			}
		}
	}

	/// <summary>
	/// Also resets the combo, so every pitch reset ends the combo.
	/// </summary>
	private void ResetPitchVol()
	{
		pitchVol = 1f;
		CombotTimes = 0;
	}

	private void AddPitchVol()
	{
		// Raises pitch by a random 0–0.1 per hit, kept between 1 and 2, and counts the hit toward
		// the combo.
		pitchVol += UnityEngine.Random.Range(0f, 0.1f);
		pitchVol = Mathf.Clamp(pitchVol, 1f, 2f);
		CombotTimes++;
	}

	/// <summary>
	/// Raised for a wrong key and for time running out. It stops input and the timer before the
	/// failure sequence runs.
	/// </summary>
	public void OnClickError()
	{
		// delegate
		if (OnClickWrongEvent != null) {
			OnClickWrongEvent();
		}
		CanInput = false;
		canAddTime = false;
		AnalyticsManager.GetInstance().Log(RoadGenerator.Instance.levelNum.ToString());
		StartCoroutine(OnError());
	}

	private IEnumerator UpLoadScore()
	{
		string url = "http://rank.example/Rank/ColorSee/upload_rank.php";
		yield return StartCoroutine(Helper.UpLoadRank(url, ScoreManager.Instance.NowScore));
	}

	/// <summary>
	/// The score upload runs alongside the delays. `Time.timeScale` is set to 0 only at the end,
	/// after the scaled-time waits have finished.
	/// </summary>
	IEnumerator OnError()
	{
		IsOnError = true;
		UIManager.Instance.EnablePauseBtn(false);
		Helper.PlaySound(GetSound("wrong"));
		ProCamera2DShake.Instance.Shake("LargeExplosion");

		StartCoroutine(UpLoadScore());
		yield return new WaitForSeconds(0.7f);

		AdsManager adsmgr = AdsManager.GetInstance();
		// An interstitial is shown once the failure count reaches the threshold; the threshold is
		// then rerolled to 2–4. `AdsTime` restarts at 0 and is counted up right after, so it is 1
		// after a shown ad.
		if (adsmgr.IsFullReady() && adsmgr.AdsTime >= Singleton<GlobalVar>.Instance.timesShowAds) {
			adsmgr.ShowFullAds();
			Singleton<GlobalVar>.Instance.timesShowAds = UnityEngine.Random.Range(2, 5);
			adsmgr.AdsTime = 0;
		}
		adsmgr.AdsTime++;
		yield return new WaitForSeconds(1f);
		UIManager.Instance.ToggleFailMenu(true);
		UIManager.Instance.EnablePauseBtn(true);
		IsOnError = false;
		IsSlowMove = false;
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Unfreezes time and resumes the run with score, timer and combo reset. `isRelive` is true
	/// only during this call.
	/// </summary>
	public void Continue()
	{
		Time.timeScale = 1f;
		CanInput = true;
		IsSlowMove = true;
		isRelive = true;
		timer = 0;
		canAddTime = true;
		isTimeUp = false;
		ScoreManager.Instance.NowScore = 0;
		ResetPitchVol();
		IsOnError = false;
		ProCamera2DShake.Instance.StopShaking();
		isRelive = false;
	}

	private void PlayClickParticle(Block block)
	{
		// The star effect is chosen by block id through `star_dict`. It is returned to the pool
		// two seconds later.
		int id = block.id;
		string key = star_dict[id - 1];
		GameObject particle = ObjectPool.Instance.GetObject(key);
		particle.transform.position = block.transform.position;
		particle.SetActive(true);
		Helper.DelayCall(2f, delegate ()
		{
			particle.SetActive(false);
			ObjectPool.Instance.AddObject(key, particle);
		});
	}



	protected override void HandleInput()
	{
		base.HandleInput();

		Utilities.CheckShowQuit();
	}

	/// <summary>
	/// The timer advances only during a level while `canAddTime` is true.
	/// </summary>
	protected override void HandleLogic()
	{
		base.HandleLogic();
		if (GameState == State.LevelStart) {
			if (!canAddTime) {
				return ;
			}
			// `isTimeUp` makes the timeout fail only once. It is cleared again by `OnLevelStart`
			// and `Continue`.
			if (timer >= maxTime && !isTimeUp) {
				timer = maxTime;
				isTimeUp = true;
				OnClickError();
				return ;
			}
			timer += Time.deltaTime;
			timer = Mathf.Clamp(timer, 0f, maxTime);
			// The bar shows the time left. For example, with `maxTime` 2 and 0.5 seconds elapsed,
			// the bar is at 0.75.
			float percent = Mathf.Lerp(1f, 0f, timer/ maxTime);
			if (BarController.Instance != null) {
				BarController.Instance.UpdateBar(percent, false);
			}
		}
	}
}
