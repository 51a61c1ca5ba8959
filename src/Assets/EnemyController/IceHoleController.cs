using UnityEngine;
using System.Collections;

public class IceHoleController :SeasonObject, ProgressListener{
	public float state; // 0 is closed, 1 is lightly open(no fish in water), 2 is fully open (fish in water)
	public Sprite[] spriteStates; //0 is closed, 1 is lightly open, 2 is fully open
	public SpriteRenderer sR;
	public Transform iceChipsPrefab; // the dust explosion like the loot spawn
	public SpriteRenderer floppingFish; //used for when fish selling
	public Sprite[] flopSprites; // array of the moving fish
	public float floppingFishLength; // how long the fish will flop
	public float flopFrameRate; //how fast the frame of the flop is shown
	public float chipAmount = 0.25f; // how much the ice hole opens when chipped

	void Start () {
		DayController.instance.addProgressListener(this);// adds this object to the progress listener list
		updateSprites();
		floppingFish.enabled = false; // can't see the fish just yet
	}
	void OnDestroy() {
		DayController.instance.removeProgressListener(this);// removes this object from progress listener list
	}
	public override void setSeasonSprite(Season season) {
		if (season == Season.Summer) {
			Destroy(gameObject);
		}
	}
	public bool isOpen() {
		return state >= 2;
	}
	/// <summary>
	/// Each chip adds chipAmount, so with the default 0.25 a closed hole needs 8 chips to go from 0
	/// to 2 and open fully.
	/// </summary>
	public void chipAt(){ //when the player attacks the ice hole this function to open it up more
		state += chipAmount;
		if (state > 2) { // any opening past the fully open ice hole is just set to fully open
			state = 2;
		}
		updateSprites(); //update the sprite every time theirs a state change
		Transform i = (Transform)Instantiate (iceChipsPrefab, transform.position, Quaternion.identity); // sets the ice chips to be at the position of the ice hole
		i.transform.eulerAngles = new Vector3(-90f, 0 , 0); //sets the ice chips to be on the ground plane while not on top of the ice hole
	}
	public void updateSprites() { //updates the sprite images according to which state the ice hole is in
		// Any state above 0, even 0.25, shows the lightly open sprite; only 2 or more shows the
		// fully open one.
		if (state >= 2) {
			sR.sprite = spriteStates[2];
		}
		else if (state > 0) {
			sR.sprite = spriteStates[1];
		}
		else {
			sR.sprite = spriteStates[0];
		}
	}
	public int getAttributes() { // function that sends back 0,1,2 according to which state the ice hole is in
		// A partly chipped state is rounded up here, so 0.5 is reported as 1 and restored as 1 by
		// setState.
		if (state >= 2) {
			return 2;
		} 
		if (state > 0) {
			return 1;
		}
		return 0;
	}
	public void setState(int state) { // function that recieves atributes and assigns a state to the ice hole
		this.state = state;
		// Unlike onDayOver, a restored state of 0 removes the hole at once instead of keeping it
		// closed for a day.
		if (state == 0) {
			Destroy(gameObject);
		} else {
			updateSprites ();
		}
	}
	public void onDayProgress(float amount) {
	}
	public void onDayOver () { // method called by the day controller that everything is listening to
		state--; // each day the ice hole state decrease by one
		// A state of exactly 0 survives as a closed hole; for example 2 becomes 1, then 0, and is
		// destroyed on the third day.
		if (state < 0) {
			Destroy(gameObject); // if the state is less than zero, then destroy this ice hole
		} else {
			updateSprites(); // update the sprite to show the ice hole is smaller
		}
	}
	public void givePlayerFish() { // sets up the coroutine for when its fish selling season
		StartCoroutine("flopFish");
	}
	IEnumerator flopFish(){ // function that simulates fish sold upon trade
		float startTime = Time.time; //records when the fish should start flopping
		floppingFish.enabled = true; // the fish is showing since its the right season to sell it
		int frame = 0; 
		// The first frame shows before any wait, and the loop waits flopFrameRate after each
		// frame, so the flop lasts at least floppingFishLength.
		floppingFish.sprite = flopSprites[frame];
		while (Time.time - startTime < floppingFishLength) { // while the currenttime is less than the time for the fish to flop
			frame++; // go to the next frame in the animation
			if(frame >= flopSprites.Length) {
				frame = 0; // make sure the fish isn't out of bounds
			}
			floppingFish.sprite = flopSprites[frame];
			yield return new WaitForSeconds(flopFrameRate); // yield while the animation is going
		}
		// The fish is dropped at the flopping fish position only when it cannot be added to the
		// inventory.
		if (!HUDController.instance.addItem(new InventoryItem(InventoryItem.Item.RawFish, 1), true, false)) {
			HUDController.instance.createDroppedItem(new InventoryItem(InventoryItem.Item.RawFish,1), floppingFish.transform.position, true,true); ; //give fish to player as if he bought it or if he has no more space to hold it, drop it
		}
		floppingFish.enabled = false; // no longer sell fish
	}
}
