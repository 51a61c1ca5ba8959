using UnityEngine;

public class HealthController : MonoBehaviour {
	public float health = 0.5f; //100% is 1, 50% is 0.5, ...
	public float minHealthHurt = 0f; //to do damage, weapon must provide this amount of damage
	public InventoryItem[] items; //items spawned on death
	
	public bool doDamage(float damage, InventoryItem.Item deathBy) {
		
		//only break if at least minHealthHurt
		if(damage >= minHealthHurt) {
			health -= damage;
			
			if(health <= 0) {
				death(deathBy);
			}
			
			return true;
		}
		
		//otherwise, repel
		return false;
	}
	
	public void death(InventoryItem.Item deathBy) {
		//bunny handle
		if(transform.GetComponent<BunnyController>() != null) {
			transform.GetComponent<BunnyController>().myBunnyHole.transform.GetComponent<BunnyHoleController>().removeBunny();
		}
		
		//spawn items
		for(int i = 0; i < items.Length; i ++) {
			HUDController.instance.createDroppedItem(items[i], transform.position, true, true);
		}
		
		Destroy (this.gameObject);
	}
}
