/*
 * A journal slot shows an item's icon tinted by whether it has been found. SetActive shows or
 * hides it through alpha, and a click opens the details view only while it is visible and the item
 * is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class JournalItemController : MonoBehaviour {

	public Image ivBackground;
	public Image ivIcon;
	public Color foundColor;
	public Color notFoundColor;
	bool active = false;

	private JournalItem item;

	public void setItem(JournalItem item)
	{
		this.item = item;
		ivIcon.sprite = item.menuIcon;
		// SetActive later keeps this tint's RGB but replaces its alpha with 0 or 1.
		ivIcon.color = item.hasFound() ? foundColor : notFoundColor;
	}

	public void SetActive(bool active)
	{
		this.active = active;
		ivBackground.color = new Color(ivBackground.color.r, ivBackground.color.g, ivBackground.color.b, active ? 1 : 0);
		ivIcon.color = new Color(ivIcon.color.r, ivIcon.color.g, ivIcon.color.b, active ? 1 : 0);
	}

	public void onClick()
	{
		if(active)
		{
			Debug.Log("On Item Clicked!");
			if(item.hasFound())
				MainMenuController.instance.openDetails(item);
		}
	}
}
