/*
 * Marks a GameObject with the invention group it belongs to.
 */
using UnityEngine;

public class InventionGroupTag : MonoBehaviour {

	public InventionGroupType inventionGroup;
}
