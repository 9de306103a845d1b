/*
 * Tags a menu entry with its invention group and exposes its RectTransform, which is fetched on
 * first access and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventionGroup : MonoBehaviour {

	public InventionGroupType inventionGroupType;

    private RectTransform rectTransform;
    public RectTransform RectTransform
    {
        get
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }
}
