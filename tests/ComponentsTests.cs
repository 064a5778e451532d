using UnityEngine;
using CalnoFen;
using Xunit;
using static ComponentsScene;

public class ComponentsTests
{
	static void Begin()
	{
		Engine.Reset();
		Build();
	}

	/// <summary>
	/// Positions are compared to two decimal places, so float drift from tweens over many frames
	/// does not fail a test.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	static T On<T>() => camera.GetComponent<T>();

	[Fact]
	public void BasicsMovesBothCubesByTheOffsetAndBackForever()
	{
		Begin();
		Engine.Run(1f);
		Near(new Vector3(-5, 2, 0), cubeA.position);
		Near(new Vector3(1, 2, 0), cubeB.position);
		Engine.Run(1f);
		Near(new Vector3(-3, 0, 0), cubeA.position);
		Engine.Run(9f);
		Near(new Vector3(1, 2, 0), cubeB.position);
	}

	/// <summary>
	/// x covers the whole of four yoyo loops, so at 1 s it is still between its ends while y and
	/// the rotation have finished. At 2 s the scale is at its low point of 0.2, and at 10 s every
	/// loop is done and the cube is back at zero.
	/// </summary>
	[Fact]
	public void SequenceMovesYAndRotatesThenScalesWhileXMovesOverTheWholeOfFourYoyoLoops()
	{
		Begin();
		Engine.Run(1f);
		Assert.Equal(2, cube.position.y, 2);
		Assert.Equal(135, cube.eulerAngles.y, 2);
		Assert.Equal(1, cube.localScale.y, 2);
		Assert.InRange(cube.position.x, 1, 3.9f);
		Engine.Run(1f);
		Near(new Vector3(4, 2, 0), cube.position);
		Assert.Equal(0.2f, cube.localScale.y, 2);
		Engine.Run(2f);
		Near(Vector3.zero, cube.position);
		Near(Vector3.one, cube.localScale);
		Engine.Run(2f);
		Near(new Vector3(4, 2, 0), cube.position);
		Engine.Run(4f);
		Near(Vector3.zero, cube.position);
		Near(Vector3.zero, cube.eulerAngles);
	}

	[Fact]
	public void TheCameraKeepsItsOffsetOnTheFreeAxisUntilFollowingStops()
	{
		Begin();
		camera.transform.position = new Vector3(1, -1, -10);
		Engine.Run(1f);
		// The camera keeps the +1 x offset it started with, and its y and z stay where they were
		// set.
		Near(new Vector3(player.position.x + 1, -1, -10), camera.transform.position);
		camera.GetComponent<CameraFollow2D>().EnableFollow = false;
		Vector3 stopped = camera.transform.position;
		Engine.Run(1f);
		Near(stopped, camera.transform.position);
		Assert.Equal(4, player.position.x, 2);
	}

	[Fact]
	public void CameraEffectCallsReachTheirEffectsMaterials()
	{
		Begin();
		CameraEffects();
		Engine.Run(1.1f);
		Assert.Same(On<GrayEffect>(), CameraEffect.Instance.GetGrayEffect());
		Assert.Equal(1, On<GrayEffect>().curMaterial.GetFloat("_LuminosityAmount"), 2);
		CircleEffect circle = On<CircleEffect>();
		// The camera is 10 units high and 10 × 1280 / 720 ≈ 17.78 units wide on the stub's fixed
		// screen, so 2 units across is ≈ 0.1125 of the view.
		Assert.Equal(2f / (10f * 1280 / 720), circle.curMaterial.GetFloat("_PosX"), 2);
		Assert.Equal(0.1f, circle.curMaterial.GetFloat("_PosY"), 2);
		Assert.Equal(0, circle.curMaterial.GetFloat("_Amount"), 2);
		Assert.Equal(50, On<MaskEffect>().curMaterial.GetFloat("_ScaleFactor"), 2);
		Assert.IsType<Texture2D>(On<MaskEffect>().curMaterial.GetTexture("_MaskTex"));
		Assert.Equal(2, On<BlurEffect>().curMaterial.GetFloat("_Blur"), 2);
		Assert.Equal(0.9f, On<ClipEffect>().curMaterial.GetFloat("_ClipUp"), 2);
		Assert.Equal(1, On<ClipEffect>().curMaterial.GetFloat("_ClipDown"));

		On<ClipEffect>()._down = 0.5f;
		CameraEffect.Instance.WideScreen(0.3f, 0f);
		CameraEffect.Instance.Blur(7f);
		CameraEffect.Instance.DestroyEffect<CircleEffect>();
		// One frame lets the zero-time tweens finish and the queued destroy of CircleEffect run.
		Engine.Step(1f / 60);
		// A zero-time WideScreen(0.3) moves the top edge straight from 1 to 1 − 0.3 = 0.7.
		Assert.Equal(0.7f, On<ClipEffect>()._top, 2);
		Assert.Equal(1, On<ClipEffect>().curMaterial.GetFloat("_ClipDown"));
		Assert.Equal(7, On<BlurEffect>().curMaterial.GetFloat("_Blur"));
		Assert.Null(On<CircleEffect>());
	}

	[Fact]
	public void ChangeEffectPutsEachTypesShaderAndMaterialOnTheBaseEffect()
	{
		Begin();
		Engine.Step(1f / 60);
		BaseEffect effect = effectController.GetComponent<BaseEffect>();
		foreach (var (type, shader, material) in new[] {
			(EffectController.EffectType.Gray, effectController.gray, effectController.gray_material),
			(EffectController.EffectType.Yellow, effectController.yellow, effectController.yellow_material),
			(EffectController.EffectType.Drak, effectController.dark, effectController.drak_material),
			(EffectController.EffectType.Pencle, effectController.pencle, effectController.pencle_material) }) {
			effectController.ChangeEffect(type);
			Assert.Same(shader, effect.curShader);
			Assert.Same(material, effect.curMaterial);
		}
		effectController.ChangeEffect(EffectController.EffectType.Normal);
		Engine.Step(1f / 60);
		Assert.Null(effect.curShader);
		Assert.Null(effect.curMaterial);
	}

	[Fact]
	public void EffectsClampAndSendTheirValuesAndRadiaTweensKillTheRunningOne()
	{
		Begin();
		CameraEffects();
		Engine.Step(1f / 60);
		On<HUEEffect>().hueShift = 400;
		On<HUEEffect>().saturationAmount = -3;
		On<PixelEffect>().Offset = 2;
		On<SceneDepthEffect>().depthPower = 7;
		Engine.Run(1f);
		On<GrayEffect>().grayScaleAmount = 2;
		On<MaskEffect>()._ScaleFactor = 150;
		Engine.Step(1f / 60);
		// Each value is clamped on its way to the material: 400 → 360, −3 → −2, 2 → 4, 7 → 5, 2 →
		// 1 and 150 → 100.
		Material hue = On<HUEEffect>().curMaterial;
		Assert.Equal(360, hue.GetFloat("_HueShift"));
		Assert.Equal(-2, hue.GetFloat("_Sat"));
		Assert.Equal(1, hue.GetFloat("_Val"));
		Assert.Equal(4, On<PixelEffect>().curMaterial.GetFloat("_Offset"));
		Assert.Equal(5, On<SceneDepthEffect>().curMaterial.GetFloat("_DepthPower"));
		Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
		Assert.Equal(1, On<GrayEffect>().curMaterial.GetFloat("_LuminosityAmount"));
		Assert.Equal(100, On<MaskEffect>().curMaterial.GetFloat("_ScaleFactor"));

		RadiaEffect radia = On<RadiaEffect>();
		radia.Blur(2f);
		Engine.Run(0.5f);
		Assert.InRange(radia.curMaterial.GetFloat("_Strength"), 1, 4);
		// Normal must kill the Blur tween that is still running, or that tween would keep raising
		// the amount past 0.
		radia.Normal(0.5f);
		Engine.Run(1f);
		Assert.Equal(0, radia.blurScaleAmount);
	}

	[Fact]
	public void UpdateBarSetsAtOnceOrTweensAfterKillingTheRunningTween()
	{
		Begin();
		BarController bar = BarController.Instance;
		bar.UpdateBar(0.3f);
		Assert.Equal(0.3f, bar.fillImg.fillAmount);
		bar.fillTime = 0.5f;
		// This tweens from 0.3 to 1 over 0.5 s, so after 0.1 s the fill is only part of the way
		// there.
		bar.UpdateBar(1f, true);
		Engine.Run(0.1f);
		Assert.InRange(bar.fillImg.fillAmount, 0.31f, 0.9f);
		bar.fillTime = 0.1f;
		// The new 0.1 s tween must kill the running one. Otherwise the old tween would go on
		// pushing the fill toward 1, and it would not end at exactly 0.5.
		bar.UpdateBar(0.5f, true);
		Engine.Run(0.5f);
		Assert.Equal(0.5f, bar.fillImg.fillAmount, 3);
	}

	[Fact]
	public void LanguageSpritesShowTheKeysPictureForTheCountry()
	{
		Begin();
		Engine.Step(1f / 60);
		Assert.Equal("green_cn", picture.sprite.name);
		Assert.Equal("red_cn", icon.sprite.name);
		Resources.Load<AppInfo>("AppInfo").language = AppInfo.Language.English;
		Assert.Equal("blue_en", LanguageSpriteScriptObject.GetTargetSprite("LSprite", "blue").name);
		LaunguageSprite language = picture.GetComponent<LaunguageSprite>();
		// A key with no sprite for the country leaves the picture's last sprite in place.
		language.key = "purple";
		language.UpdateSprite();
		Assert.Equal("green_cn", picture.sprite.name);
	}
}
