/*
 * Shows a tooltip with the name of the inventory item or crafting result under the pointer, fading
 * it in once the pointer has rested on it for a while. Each frame Update raycasts at the pointer's
 * world position and finds the hovered item. It then either moves and fades in the overlay, or
 * calls hide, which only zeroes the alpha of the text and background.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemOverlayController : MonoBehaviour {

	public Transform overlay;
	public Text itemName;
	public Image backGround;
	public Vector3 offset;
	/// <summary>
	/// Time of the latest frame with nothing hovered; starting at -10 lets an item hovered from the
	/// first frame appear fully at once.
	/// </summary>
	private float lastNoHover = -10f;
	public float startShowTime = 0.5f;
	public float fadeTime = 0.5f;
	
	void Start () 
	{
		hide();
	}
	

	void Update ()
	{
		InventoryItem item = null;
		Vector3 pos = Vector3.zero;
		// A zero direction makes the cast hit only colliders that contain the pointer point
		// itself.
		RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
		// Later hits overwrite earlier ones, so the last matching collider in the array wins; a
		// crafting output only counts while it holds a found recipe.
		for(int i=0; i < hits.Length; i++)
		{
			if(hits[i].collider.transform.GetComponent<InventoryItemIndex>() != null)
			{
				item = hits[i].collider.transform.GetComponent<InventoryItemIndex>().item;
				pos = hits[i].collider.transform.position;
			}
			if(hits[i].collider.transform.GetComponent<CraftingOutputController>() != null && hits[i].collider.transform.GetComponent<CraftingOutputController>().foundRecipe != null)
			{
				item = hits[i].collider.transform.GetComponent<CraftingOutputController>().foundRecipe.output;
				pos = hits[i].collider.transform.position;
			}
		}
		if(item == null)
		{
			lastNoHover = Time.time;
		}
		if(item != null && Time.time - lastNoHover > startShowTime)
		{
			// With startShowTime 0.5 and fadeTime 0.5, hovering for 0.75 s gives (0.75 - 0.5) /
			// 0.5 = 0.5 alpha, reaching 1 after one second.
			float alpha = (Time.time - lastNoHover - startShowTime)/fadeTime;
			if(alpha > 1f)
				alpha = 1f;
			itemName.color  = new Color(itemName.color.r, itemName.color.g, itemName.color.b, alpha);
			backGround.color  = new Color(backGround.color.r, backGround.color.g, backGround.color.b, alpha);
			Vector3 scenePoint = pos + offset;
			// Flattening z keeps the overlay on the plane regardless of the offset's or item's
			// depth.
			scenePoint.z = 0f;
			overlay.transform.position = scenePoint;
			itemName.text = item.getName();
		}
		else
			hide();
	}

	void hide()
	{
		itemName.color = new Color(itemName.color.r, itemName.color.g, itemName.color.b, 0f);
		backGround.color = new Color(backGround.color.r, backGround.color.g, backGround.color.b, 0f);
	}
}
