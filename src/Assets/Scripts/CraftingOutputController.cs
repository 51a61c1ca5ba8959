/*
 * Each frame while the crafting menu is open, finds the first recipe the crafting slots can make,
 * keeps it in foundRecipe and shows its output sprite, tilt, amount and collider. When nothing
 * matches or the menu is closed, all three are hidden. Awake publishes the instance statically.
 */
using UnityEngine;

public class CraftingOutputController : MonoBehaviour {


	public static CraftingOutputController instance;


	public HUDController hudController;
	//the recipes to check the crafting slots against
	public Recipe[] recipes;

	//the amount transform
	public Transform amountTransform;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		amountTransform.GetComponent<Renderer> ().sortingLayerName = "HUD";
		amountTransform.GetComponent<Renderer> ().sortingOrder = 3;
	}

	void Update () {
		if (hudController.craftingMenuOpen) {
			foundRecipe = getRecipe ();  //gets the recipe
			if (foundRecipe == null) {			
				GetComponent<SpriteRenderer> ().enabled = false ;
				amountTransform.GetComponent<Renderer> ().enabled = false;
				GetComponent<Collider2D> ().enabled = false;
			} else {
				//show the output to the recipe
				GetComponent<SpriteRenderer> ().enabled = true;
				//show recipe output sprite
				GetComponent<SpriteRenderer> ().sprite = hudController.inventorySprites [(int)foundRecipe.output.item];
				GetComponent<Collider2D> ().enabled = true;
				//chnage the sprites rotation
				switch (foundRecipe.output.item) {
				// These output items are tilted 45 degrees; every other item is drawn upright.
				case InventoryItem.Item.EnergyBar:
				case  InventoryItem.Item.Bow:
				case  InventoryItem.Item.Arrow:
				case  InventoryItem.Item.Axe:
				case  InventoryItem.Item.Stick:
				case  InventoryItem.Item.Match:
				case  InventoryItem.Item.Feather:
				case  InventoryItem.Item.FishingPole:
	
					
					transform.localEulerAngles = new Vector3 (0, 0, 45);
					break;
				default:
					
					transform.localEulerAngles = new Vector3 (0, 0, 0);
					break;
				}



				// The count shows only for stacks: a total of 1 hides it, a total of 3 shows "3".
				if (foundRecipe.output.total < 2) {
					amountTransform.GetComponent<Renderer> ().enabled = false;
				} else {
					amountTransform.GetComponent<Renderer> ().enabled = true;
					// Appending string.Empty turns the int total into text.
					amountTransform.GetComponent<TextMesh> ().text = foundRecipe.output.total+string.Empty;
				}
			}
		} else {
			GetComponent<SpriteRenderer> ().enabled = false;
			amountTransform.GetComponent<Renderer> ().enabled = false;
			GetComponent<Collider2D> ().enabled = false;
			// Cleared so no recipe lingers while the menu is shut.
			foundRecipe = null;
		}
	}

	public Recipe getRecipe()
	{
		
		// Array order decides: the first recipe that can be made wins, and null comes back when
		// none match or the array is empty.
		for (int i = 0; i < recipes.Length; i++) {
			if (recipes [i ].canMake (hudController.craftingSlots)) {
	
				// Returns a new Recipe built from the match rather than the array entry.
				return new Recipe(recipes [i]);
			}
		}

		return null;
	}
	public Recipe foundRecipe;





}
