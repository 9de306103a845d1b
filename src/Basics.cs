/*
 * Moves two cubes by (-2,2,0) and back forever, once with the DOMove shortcut and once with a
 * generic DOTween.To getter and setter.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

	public Transform cubeA;
	public Transform cubeB;

	// Use this for initialization
	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		cubeA.DOMove(new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1,LoopType.Yoyo);

		DOTween.To(()=>{return cubeB.position;},x=>{cubeB.position = x;},new Vector3(-2,2,0),1).SetRelative().SetLoops(-1,LoopType.Yoyo);
	}

}
