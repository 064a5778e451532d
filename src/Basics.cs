/*
 * Initialises DOTween, then loops two relative yoyo moves of (-2, 2, 0) lasting one second each:
 * cubeA through the DOMove shortcut and cubeB through a generic getter/setter tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
	public Transform cubeA;
	public Transform cubeB;

    private void Start()
    {
    	DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
    	cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    	DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
    		.SetRelative()
    		.SetLoops(-1, LoopType.Yoyo);
    }
}
