/*
 * Marks a scene object with the bike part type it represents.
 */
using UnityEngine;
using DG.Tweening;

public class BikePartTag : MonoBehaviour {

	public BikePartType bikePartType;

}
