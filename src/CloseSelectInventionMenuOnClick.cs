/*
 * Closes the invention selection menu whenever this UI element receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseSelectInventionMenuOnClick : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
		SelectInventionMenu.Close();
	}
}
