// The example of the library parts and the two DOTween scripts: a scene built in code, as a
// Unity scene would hold it, run for a few seconds with the values each part computes printed.
// The tests build the same scene.
using System;
using UnityEngine;
using UnityEngine.UI;
using CalnoFen;
using DG.Tweening;

/// <summary>
/// Holds the objects Build makes in static fields so CameraEffects, Print and Run can reach them
/// later; Build must run first, or these stay null and the later calls throw.
/// </summary>
public static class ComponentsScene
{
	public static Transform cubeA, cubeB, cube, player;
	public static Camera camera;
	public static EffectController effectController;
	public static SpriteRenderer picture;
	public static Image icon;

	/// <summary>
	/// GameScene.Make creates the object with no parent, so the position set here is in world
	/// space.
	/// </summary>
	public static GameObject Make(string name, Vector3 position)
	{
		GameObject go = GameScene.Make(name);
		go.transform.position = position;
		return go;
	}

	public static void Build()
	{
		// GlobalVar goes into the scene first so that code reading Singleton<GlobalVar>.Instance,
		// which looks the component up by type, finds one.
		Make("GlobalVar", Vector3.zero).AddComponent<GlobalVar>();
		cubeA = Make("CubeA", new Vector3(-3, 0, 0)).transform;
		cubeB = Make("CubeB", new Vector3(3, 0, 0)).transform;
		Basics basics = Make("Basics", Vector3.zero).AddComponent<Basics>();
		basics.cubeA = cubeA;
		basics.cubeB = cubeB;
		cube = Make("Cube", Vector3.zero).transform;
		cube.gameObject.AddComponent<Sequences>().target = cube;

		player = Make("Player", Vector3.zero).transform;
		// The move is linear, so the player travels (2, 1.5, 0) per second of stepped time and
		// stops at (4, 3, 0) after 2 seconds; the CameraFollow2D added below tracks this object.
		player.DOMove(new Vector3(4, 3, 0), 2).SetEase(Ease.Linear);
		camera = Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
		CameraFollow2D follow = camera.gameObject.AddComponent<CameraFollow2D>();
		follow.player = player.gameObject;
		follow.isFixY = true;
		camera.gameObject.AddComponent<HUEEffect>().curShader = Shader.Find("Pure/HUEEffect");
		camera.gameObject.AddComponent<PixelEffect>().curShader = Shader.Find("Pure/PixelEffect");
		RadiaEffect radia = camera.gameObject.AddComponent<RadiaEffect>();
		radia.curShader = Shader.Find("Pure/RadiaEffect");
		radia.super_amount = 5;
		camera.gameObject.AddComponent<SceneDepthEffect>().curShader = Shader.Find("Pure/SceneDepthEffect");

		// The BaseEffect on this second camera has no shader, so it blits straight through; Print
		// reports its curShader name, or "none", after each EffectController.ChangeEffect call.
		GameObject effectCamera = Make("Effect Camera", new Vector3(0, 0, -10));
		effectCamera.AddComponent<Camera>();
		effectCamera.AddComponent<BaseEffect>();
		effectController = effectCamera.AddComponent<EffectController>();
		effectController.gray = Shader.Find("Pure/Gray");
		effectController.yellow = Shader.Find("Pure/Yellow");
		effectController.dark = Shader.Find("Pure/Dark");
		effectController.pencle = Shader.Find("Pure/Pencle");
		// Each material is made from the shader assigned just above, so these lines must come
		// after those assignments.
		effectController.gray_material = new Material(effectController.gray);
		effectController.yellow_material = new Material(effectController.yellow);
		effectController.drak_material = new Material(effectController.dark);
		effectController.pencle_material = new Material(effectController.pencle);

		GameObject bar = Make("Bar", Vector3.zero);
		bar.AddComponent<BarController>().fillImg = bar.AddComponent<Image>();
		picture = Make("Picture", Vector3.zero).AddComponent<SpriteRenderer>();
		// One LaunguageSprite is on a SpriteRenderer and one on an Image, each with its own key;
		// after the first frame Run prints the sprite each of them holds.
		picture.gameObject.AddComponent<LaunguageSprite>().key = "green";
		icon = Make("Icon", Vector3.zero).AddComponent<Image>();
		icon.gameObject.AddComponent<LaunguageSprite>().key = "red";
	}

	/// <summary>
	/// SetMainCamera comes before the effect calls; Print later looks up GrayEffect, CircleEffect,
	/// MaskEffect, BlurEffect and ClipEffect on this same camera, so that is where these calls
	/// leave their components.
	/// </summary>
	public static void CameraEffects()
	{
		CameraEffect effects = CameraEffect.Instance;
		effects.SetMainCamera(camera);
		effects.Gray(1f, 0f, 1f);
		effects.CircleInWithWorldPosition(new Vector3(2, 1, 0), 1f, 1f, 0f);
		effects.MaskIn(new Texture2D(), 0f, 50f, 1f);
		effects.Blur(0f, 2f, 1f);
		effects.WideScreen(0.1f, 1f);
	}

	/// <summary>
	/// Looks the component up on the main camera at each call, so a component destroyed since the
	/// last call is not returned from a stale reference.
	/// </summary>
	static T On<T>() => camera.GetComponent<T>();

	static void Print(float time)
	{
		// Both materials are read from the effects' curMaterial fields, so the effects must exist
		// on the camera by the first Print.
		Material gray = On<GrayEffect>().curMaterial, clip = On<ClipEffect>().curMaterial;
		CircleEffect circle = On<CircleEffect>();
		Console.WriteLine("t {0:0.0}: cubeA {1} cubeB {2} | cube {3} rot {4} scale {5} | player {6} camera {7}", time,
			cubeA.position, cubeB.position, cube.position, cube.eulerAngles, cube.localScale, player.position, camera.transform.position);
		// circle tests false once CircleEffect has been destroyed (Unity's object truth test),
		// which happens after the second print, so the later prints show "gone".
		Console.WriteLine("  gray {0:0.00} circle {1} mask {2:0.0} blur {3:0.00} top {4:0.00} radia {5:0.00} | effect shader {6} | bar {7:0.00}",
			gray.GetFloat("_LuminosityAmount"), circle ? string.Format("{0:0.00} at ({1:0.00}, {2:0.00})", circle._amount, circle.pos_x, circle.pos_y) : "gone",
			On<MaskEffect>()._ScaleFactor, On<BlurEffect>()._blur, clip.GetFloat("_ClipUp"), On<RadiaEffect>().blurScaleAmount,
			effectController.GetComponent<BaseEffect>().curShader?.name ?? "none", BarController.Instance.fillImg.fillAmount);
	}

	/// <summary>
	/// Runs one frame before the first print so the components' start-up code has run, then pushes
	/// some values out of range and runs another frame to show how each effect stores them.
	/// </summary>
	public static void Run()
	{
		Build();
		CameraEffects();
		// After this frame the two LaunguageSprite components have set the sprites whose names the
		// next line prints.
		Engine.Step(1f / 60);
		Console.WriteLine("pictures: {0} on the sprite, {1} on the image", picture.sprite.name, icon.sprite.name);
		// 400, 2 and 7 are deliberately set out of range; after the next frame the values printed
		// from the materials show how far each effect lets them go.
		On<HUEEffect>().hueShift = 400;
		On<PixelEffect>().Offset = 2;
		On<SceneDepthEffect>().depthPower = 7;
		Engine.Step(1f / 60);
		Console.WriteLine("clamped: hue {0} pixel {1} depth {2}", On<HUEEffect>().curMaterial.GetFloat("_HueShift"),
			On<PixelEffect>().curMaterial.GetFloat("_Offset"), On<SceneDepthEffect>().curMaterial.GetFloat("_DepthPower"));
		On<RadiaEffect>().Blur(1f);
		BarController.Instance.UpdateBar(0.5f, true);
		effectController.ChangeEffect(EffectController.EffectType.Gray);
		// Four half-second runs print at 0.5, 1.0, 1.5 and 2.0 s; after the print at 1.0 s the
		// radial blur is sent back, the blur is set to 0.5, the circle is removed, following
		// stops, the effect goes back to Normal and the bar moves toward 0.2, so only the last two
		// prints show those changes.
		for (int i = 1; i <= 4; i++) {
			Engine.Run(0.5f);
			Print(i * 0.5f);
			if (i == 2) {
				On<RadiaEffect>().Normal(1f);
				CameraEffect.Instance.Blur(0.5f);
				CameraEffect.Instance.DestroyEffect<CircleEffect>();
				camera.GetComponent<CameraFollow2D>().EnableFollow = false;
				effectController.ChangeEffect(EffectController.EffectType.Normal);
				BarController.Instance.UpdateBar(0.2f);
			}
		}
	}
}
