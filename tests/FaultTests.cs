/*
 * These tests reset the simulated engine, build a scene, let simulated time pass, and then check
 * camera effects and block sprites.
 */
using UnityEngine;
using CalnoFen;
using Xunit;

public class FaultTests
{
	[Fact]
	public void GrayTweensFromItsStartToItsEndOverTheTime()
	{
		Engine.Reset();
		ComponentsScene.Build();
		CameraEffect.Instance.SetMainCamera(ComponentsScene.camera);
		CameraEffect.Instance.Gray(1f, 0f, 1f);
		Engine.Run(0.5f);
		// Gray(1f, 0f, 1f) runs for 0.5 s, which is half its 1 s duration, so 0.5 is expected. The
		// check is to one decimal place.
		Assert.Equal(0.5f, CameraEffect.Instance.GetGrayEffect().grayScaleAmount, 1);
	}

	[Fact]
	public void WideScreenMovesTheTopEdgeLinearly()
	{
		Engine.Reset();
		ComponentsScene.Build();
		CameraEffect.Instance.SetMainCamera(ComponentsScene.camera);
		CameraEffect.Instance.WideScreen(0.2f, 1f);
		Engine.Run(0.5f);
		Assert.Equal(0.9f, ComponentsScene.camera.GetComponent<ClipEffect>()._top, 2);
	}

	[Fact]
	public void ABlocksBackgroundIsTheSpriteOfItsSpriteId()
	{
		Engine.Reset();
		GameManager gm = GameScene.Build();
		Engine.Run(1f);
		Block block = GameScene.NowTarget().target;
		Assert.NotEqual(block.id, block.sprite_id);
		// The sprite list is indexed by sprite_id - 1, so sprite ids start at 1. The id check
		// above it shows the background comes from a different id than the colour.
		Assert.Same(gm.sprites[block.sprite_id - 1], block.GetComponent<SpriteRenderer>().sprite);
	}
}
