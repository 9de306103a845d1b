using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
		//Create a sequence
		Sequence s = DOTween.Sequence ();
		//Run tweens in the order called
		s.Append (target.DOMoveY (2, 1));
		//Run tweens in the at the same time by using Join
		s.Join (target.DORotate (new Vector3 (0, 135, 0), 1));
		// Append starts after the longest tween so far, so the scale runs from 1s to 2s.
		s.Append (target.DOScaleY (0.2f, 1));
		//Insert inserts the tweens position taking into account what has been added to the sequence before, 0 inserts the tween at the beginning
		s.Insert (0, target.DOMoveX (4, s.Duration()).SetRelative());
		//Set the loop type for the whole sequence
		s.SetLoops (4, LoopType.Yoyo);
	}
	
}
