using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
	public Transform target;
    private void Start()
    {
     	Sequence mySeq = DOTween.Sequence();
     	// Duration is read after both Appends, as the chain before Insert runs first, so the X
     	// move spans the full 2-second sequence.
     	mySeq.Append(target.DOMoveY(2, 1))
     	.Join(target.DORotate(new Vector3(0, 135, 0), 1))
     	.Append(target.DOScaleY(0.2f, 1))
     	.Insert(0, target.DOMoveX(4, mySeq.Duration()).SetRelative())
     	.SetLoops(4, LoopType.Yoyo);
    }
}
