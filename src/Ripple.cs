/*
 * Plays one ring animation at a time: ApplyRipple stops any tween still running on the ring, moves
 * it to the position and grows it from zero to full size over half a second.
 */
using UnityEngine;
using CalnoFen;
using DG.Tweening;

public class Ripple : Singleton<Ripple>
{
	public Transform ring;

	public void ApplyRipple(Vector3 position)
	{
		ring.DOKill();
		ring.position = position;
		ring.localScale = Vector3.zero;
		ring.DOScale(Vector3.one, 0.5f);
	}
}
