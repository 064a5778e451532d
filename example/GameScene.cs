// The game's scene, built in code as the Unity scene holds it, and the fail menu's buttons.
// The program and the tests build it the same way.
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CalnoFen;
using Com.LuisPedroFonseca.ProCamera2D;

public static class GameScene
{
	/// <summary>
	/// Nine words: five of one character and four of two; RoadGenerator picks one at random for
	/// each word clone, and WordGenerator makes one Block for each character.
	/// </summary>
	public static readonly string[] words = { "红", "绿", "蓝", "黄", "紫", "红色", "绿色", "蓝色", "紫色" };

	/// <summary>
	/// Pointing HttpClient.DefaultProxy at the server's Url sends the requests of every HttpClient
	/// that uses the default proxy to this local server; the server is returned so a caller can
	/// keep it, though Program ignores it.
	/// </summary>
	public static RankServer StartRankServer()
	{
		RankServer server = new RankServer();
		HttpClient.DefaultProxy = new WebProxy(server.Url);
		return server;
	}

	/// <summary>
	/// With parent null the object stays at the root of the scene.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	public static GameManager Build(bool pictures = false)
	{
		GameObject cam = Make("Main Camera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		ProCamera2DShake shake = cam.AddComponent<ProCamera2DShake>();
		shake.ShakePresets.Add(new ShakePreset { name = "Block", duration = 0.2f, strength = new Vector2(0.1f, 0.1f) });
		shake.ShakePresets.Add(new ShakePreset { name = "LargeExplosion", duration = 0.5f, strength = new Vector2(0.5f, 0.5f) });

		// WordGenerator reads this mode to set each block's usePic, so the choice made here
		// decides between picture and word play.
		Make("GlobalVar").AddComponent<GlobalVar>().generateMode = pictures ? GenerateMode.Picture : GenerateMode.Word;
		Make("InputManager").AddComponent<InputManager>();
		Make("ScoreManager").AddComponent<ScoreManager>();

		// Prefabs wait under an inactive holder, as assets do: their scripts wake in the clones.
		Transform prefabs = Make("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		// One empty holder is made under the inactive Prefabs object for each key of
		// GameManager.star_dict and named after that key, which is how ObjectPool.GetObject finds
		// a prefab to clone.
		Make("ObjectPool").AddComponent<ObjectPool>().prefabs = GameManager.star_dict.Select(key => Make(key, prefabs)).ToArray();
		GameObject ripple = Make("Ripple");
		ripple.AddComponent<Ripple>().ring = Make("Ring", ripple.transform).transform;

		GameObject ui = Make("UI");
		// GameMenu is a direct child of the object that holds UIManager, so
		// UIManager.GetUIAnimator("GameMenu") finds its Animator.
		Make("GameMenu", ui.transform).AddComponent<Animator>();
		UIManager uiManager = ui.AddComponent<UIManager>();
		uiManager.pauseBtn = Make("PauseBtn", ui.transform);
		uiManager.failMenu = Make("FailMenu", ui.transform);
		// The fail menu starts hidden; Status reports it as shown or hidden from activeSelf.
		uiManager.failMenu.SetActive(false);
		GameObject bar = Make("Bar", ui.transform);
		bar.AddComponent<BarController>().fillImg = Make("Fill", bar.transform).AddComponent<Image>();
		GameObject combo = Make("Combo", ui.transform);
		CombotUpdater updater = combo.AddComponent<CombotUpdater>();
		GameObject label = Make("Label", combo.transform);
		label.AddComponent<Animator>();
		// Status reads this label's text as the combo.
		updater.textMesh = label.AddComponent<TextMeshProUGUI>();
		updater.title = Make("Title", combo.transform).AddComponent<Image>();

		// The block prefab sits under the inactive holder, with a Text and a Square child that
		// each clone gets too.
		GameObject block = Make("Block", prefabs);
		block.AddComponent<SpriteRenderer>();
		block.AddComponent<Animator>();
		block.AddComponent<TrailRenderer>().enabled = false;
		Make("Text", block.transform).AddComponent<TextMeshPro>();
		Make("Square", block.transform).AddComponent<SpriteRenderer>();
		GameObject word = Make("Word", prefabs);
		// WordGenerator's Awake picks up this AudioSource, and its PlaySound replays this clip at
		// a given pitch.
		word.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/clear");
		WordGenerator wordPrefab = word.AddComponent<WordGenerator>();
		// blockPrefab refers to the Block component, but Instantiate on a component clones its
		// whole object, children included.
		wordPrefab.blockPrefab = block.AddComponent<Block>();
		// The road is made at the root, not under Prefabs, so it stays active.
		RoadGenerator road = Make("Road").AddComponent<RoadGenerator>();
		road.wordPrefab = wordPrefab;
		road.words = words;

		GameObject managerObject = Make("GameManager");
		managerObject.AddComponent<AudioSource>();
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.sprites = new[] { "Blue", "Green", "Red" }.Select(n => Resources.Load<Sprite>("Sprites/Block" + n)).ToArray();
		manager.homeItems = Make("HomeItems").transform;
		// Seven clones of the word prefab, placed 1 apart at local x from -3 to 3; their parent is
		// active, so they wake as soon as they are made.
		for (int i = 0; i < 7; i++) {
			Object.Instantiate(wordPrefab, manager.homeItems).transform.localPosition = new Vector3(i - 3, 0, 0);
		}
		return manager;
	}

	/// <summary>
	/// The quarter second after the key press lets the game react to it before Status is printed.
	/// </summary>
	public static void Press(KeyCode key)
	{
		Engine.Press(key);
		Engine.Run(0.25f);
	}

	// The fail menu's Continue button.
	public static void Continue()
	{
		UIManager.Instance.ToggleFailMenu(false);
		GameManager.Instance.Continue();
	}

	// The fail menu's Restart button.
	public static void Restart()
	{
		// Continue runs first, so the fail menu is hidden and GameManager.Continue has run before
		// GameManager.Restart.
		Continue();
		GameManager.Instance.Restart();
	}

	public static Target NowTarget()
	{
		// Null when no word is queued; otherwise the first queued word's current target, which may
		// itself be null once that word is cleared.
		return GameManager.Instance.word_queue.Count > 0 ? GameManager.Instance.word_queue.Peek().NowTarget : null;
	}

	public static string Status()
	{
		GameManager gm = GameManager.Instance;
		Target target = NowTarget();
		// Looked up afresh at every call, as the scene holds the CombotUpdater with no static
		// reference to it.
		CombotUpdater combo = (CombotUpdater)Object.FindObjectOfType(typeof(CombotUpdater));
		// The block's id and sprite_id are used with 1 subtracted as indexes into
		// GlobalVar.spriteKeys, so an id of 1 prints spriteKeys[0].
		return string.Format("state {0} | score {1} | combo '{2}' | bar {3:0.00} | level {4} | fail menu {5} | target {6}",
			gm.GameState, ScoreManager.Instance.NowScore, combo.textMesh.text, BarController.Instance.fillImg.fillAmount,
			RoadGenerator.Instance.levelNum, UIManager.Instance.failMenu.activeSelf ? "shown" : "hidden",
			target == null ? "none" : string.Format("'{0}' {1} on {2}", target.target.key,
				GlobalVar.spriteKeys[target.target.id - 1], GlobalVar.spriteKeys[target.target.sprite_id - 1]));
	}
}
