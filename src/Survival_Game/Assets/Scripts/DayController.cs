/*
 * Runs the survival game's day and night cycle and saves its state. Fatigue spent through
 * modifyFatigue is scaled for winter and turned into a day-progress fraction. That fraction goes
 * to every registered ProgressListener: this class drains hunger with it and the fire burns logs.
 * When fatigue runs out during the day, the player goes to bed early, or damage reaches six bars,
 * triggerGoToSleep picks between the dayOver and deathScreen coroutines based on remaining hunger.
 * dayOver fast-forwards time, recomputes the bars, advances the day and season, and saves by
 * walking the spawner's children and dropped items into a SaveContainer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

public class DayController : MonoBehaviour, ProgressListener
{
	/// <summary>
	/// Static handle to the last started instance, assigned in Start.
	/// </summary>
	public static DayController instance;

	public PlayerController playerController;
	public HUDController hudController;
	public Transform player;
	public BarController hunger;
	public BarController fatigue;
	public SleepContentController sleepContent;
	/// <summary>
	/// True during the opening screen, the sleep sequence and the death sequence; processFatigue
	/// checks it so a second sleep cannot start while one is running.
	/// </summary>
	public bool night;
	public string startGameText1 = "";
	public string startGameText2 = "";
	public string []quote;
	public string []quoteAuthor;
	public FireController fire;
	public bool dead;

	public string deathJourneyText1 = "You did not have enough supplies";
	public string deathJourneyText2 = "You starved along the way";

	public string iOSGameId;
	public string androidGameId;
	public bool testMode = false;
	
	public MainMenuController mainMenuController;

	public Transform objectSpawner;
	public bool showAdvertisments = true;

	/// <summary>
	/// Incremented at the start of each dayOver; its remainder modulo 5 drives the season warning
	/// and the season change.
	/// </summary>
	public int dayNumber;
	/// <summary>
	/// Unscaled time up to which seconds have already been counted into totalSecs, which is saved
	/// as secondsPlayed.
	/// </summary>
	public float lastTotalSecAdd;
	public int totalSecs;

	public SeasonObject.Season season;
	public bool passedJourney;
	public string passedJourneyText1 = "After a long trek, you've found a camp to rest";
	public string passedJourneyText2 = "";

	public float fadeLengthOut = 4;
	public float fadeLengthIn = 4;
	/// <summary>
	/// Time.timeScale is set to this during the night, so the night runs at that many times normal
	/// speed.
	/// </summary>
	public float nightScale = 5; //Time compression
	/// <summary>
	/// Measured in scaled Time.time, so the real wait is nightLength / nightScale, which is 200 / 5
	/// = 40 seconds with the defaults.
	/// </summary>
	public float nightLength = 200; //Length before waking up
	public float hungerPerDay = 25;

	/// <summary>
	/// Also the hunger threshold for surviving the night: with hungerPerDay 25, sleeping needs more
	/// than 25 * 0.5 = 12.5 hunger.
	/// </summary>
	public float nightTimeProgressAmount = 0.5f; //How much the Day Progress Bar goes up for the night

	/// <summary>
	/// Destroyed Unity listeners compare equal to null and are removed during each broadcast.
	/// </summary>
	private List<ProgressListener> progressListeners = new List<ProgressListener>();

	/// <summary>
	/// Extra fraction added to fatigue costs in winter; 0.25 makes every action cost 1.25 times as
	/// much.
	/// </summary>
	public float winterModifer = 0.25f;

	/// <summary>
	/// True from waking until 3 seconds after the bars finish animating; the buff getters below
	/// report only while it is set.
	/// </summary>
	private bool showSleepBuff=false;
	private bool hadFireLastNight = false;
	private bool playerHadToWalkBackBuff = false;
	/// <summary>
	/// Distance from the world origin beyond which the player is judged to have had to walk back,
	/// which weakens the night's recovery in dayOver.
	/// </summary>
	public float walkBackPenatlyDistance = 60;

	public ScreenShotController screenShotCamera;

	/// <summary>
	/// Days of poison remaining; it drops by one per night and is clamped at 0, and while it is
	/// positive hunger drains posionedModifier times faster.
	/// </summary>
	public int playerPosioned=0;
	public float posionedModifier=2;

	private static string androidInterId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	private static string iOSInterId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	// Use this for initialization
	void Start ()
	{
		instance = this;

		// Registering itself means every day-progress broadcast also drains hunger through
		// onDayProgress.
		progressListeners.Add (this);

		sleepContent.hideAll (false);

		// Ads are only initialised on platforms the ads library supports; otherwise the game
		// carries on without them.
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize (androidGameId, testMode);
		} else {
			Debug.Log ("Platform not supported");
		}

		StartCoroutine(blackScreenStart());
	}

	void Update(){
		// Counts whole unscaled seconds played. Because lastTotalSecAdd only moves by 1, a stall
		// catches up one second per frame. For example, at unscaled time 3.5 with lastTotalSecAdd
		// 0, three successive frames each add a second.
		if (Time.unscaledTime - lastTotalSecAdd > 1) {
			totalSecs++;
			lastTotalSecAdd++;
		}
	}

	/// <summary>
	/// Opening black screen: it shows the start or journey content, waits for the spawner to finish
	/// loading, then waits for the player to continue before handing back control and saving.
	/// </summary>
	IEnumerator blackScreenStart(){
		night = true;
		Debug.Log ("Set Start Day Text:" + passedJourney);
		if (passedJourney) {
			sleepContent.setUpContent (SleepContentController.ContentType.JourneyFixedQuote, false);
		} else {
			sleepContent.setUpContent (SleepContentController.ContentType.StartFixedQuoteAndAll, false);
		}

		Debug.Log ("Starting To Load");
		// Ends when loading finishes or when fatigue goes negative, whichever comes first.
		while (objectSpawner.transform.GetComponent<ObjectSpawner> ().loading && fatigue.getValue ()>=0) {
			yield return null;
		}

		sleepContent.onLoadingDone();

		// Negative fatigue at this point is treated as death: the save is deleted and the main
		// menu loads.
		if (fatigue.getValue () < 0) {
			sleepContent.setUpContent (SleepContentController.ContentType.Death, false);
			sleepContent.onLoadingDone();
			while(!sleepContent.shouldContinue()){
				yield return null;
			}
			SoundController.instance.makeClickSound ();
			deleteGame ();
			StartCoroutine (loadLevel ("MainMenu"));
			// Parks the coroutine forever so the normal start path below never runs while the menu
			// loads.
			while (true) {
				yield return null;
			}
		}

		Debug.Log ("Wait For Continue");

		while (!sleepContent.shouldContinue()) {
			yield return null;
		}

        if (InputController.getInput() == InputController.InputType.Controller)
        {
            // Waits for the gamepad A button to be released so the press that dismissed the screen
            // is not also read as gameplay input.
            while (GPInputController.getInstance().getSoloGamePad().getAButton().held)
            {
                yield return null;
            }
        }

		yield return null;

		SoundController.instance.makeClickSound();

		Debug.Log ("Hide and Continue");

        sleepContent.hideAll(true);

		hudController.stopPerformingAction ();
		night = false;

		// Writes a save as soon as play begins.
		saveGame ();
	}

	public void onDayOver(){
	}

	/// <summary>
	/// Rejects food that would push hunger above its maximum. For example, with max 100 and value
	/// 90, eating 20 would reach 110 and is refused with a thought message.
	/// </summary>
	public bool canEat(float amount){
		if (hunger.getValue () + amount > hunger.getMaxValue ()) {
			ThoughtController.instance.showMessage ("I'm Not Hungry Enough", ThoughtController.DisplayLength.Short, null);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Allows an action that brings fatigue exactly to zero; only going below zero is refused.
	/// </summary>
	public bool canDo(float amount){
		if(fatigue.getValue()-amount<0){
			return false;
		}
		return true;
	}

	public void modifyHunger(float amount){
		hunger.modifyValue (amount);
	}

	/// <summary>
	/// Fatigue-lowering amounts are negative. The same winter-scaled amount updates the bar and
	/// goes to processFatigue, which turns it into positive day progress.
	/// </summary>
	public void modifyFatigue(float amount){
		fatigue.modifyValue (amount*getFatigueModifer());
		processFatigue (amount*getFatigueModifer());
	}

	/// <summary>
	/// A factor of 1 plus the winter modifier, for example 1.25 in winter with no protection.
	/// </summary>
	public float getFatigueModifer(){
		float modifer = 1;
		modifer += getWinterModifer();

		return modifer;
	}

	/// <summary>
	/// Summer adds nothing. In winter, a hat without a jacket halves the modifier and a jacket
	/// removes it. Standing within 4 units of a burning fire subtracts another half, floored at 0.
	/// With 0.25: no clothes gives 0.25, a hat gives 0.125, no clothes by the fire gives 0.125, and
	/// a hat by the fire gives 0.
	/// </summary>
	public float getWinterModifer(){
		if (season != SeasonObject.Season.Winter) {
			return 0;
		}

		float modifer = winterModifer;

		if(playerController.isWearingHat() && !playerController.isWearingJacket()){
			modifer = winterModifer/2;
		}

		if (playerController.isWearingJacket()) {
			modifer = 0;
		}

		if (fire.onFire && Vector3.Distance(player.transform.position,fire.transform.position)<4) {
			modifer -= winterModifer/2;
		}

		if (modifer < 0) {
			modifer = 0;
		}

		return modifer;
	}

	/// <summary>
	/// Converts a fatigue change into the fraction of a full bar. With max 100, spending -10 yields
	/// 0.1 day progress.
	/// </summary>
	void processFatigue(float amount){
		float changeAmount = -amount/fatigue.getMaxValue();

		setDayProgress (changeAmount);

		// Sleep is only triggered by daytime exhaustion, and is held back while a bear encounter
		// is active.
		if(fatigue.getValue()<=0 && !night && !BearSpawnerController.isActive()){
			Debug.Log("Day Over");
			triggerGoToSleep ();
		}
	}

	void triggerGoToSleep(){
		// The player survives the night only if hunger exceeds the night's drain of hungerPerDay *
		// nightTimeProgressAmount. Otherwise the death screen starts, guarded by dead so it runs
		// once.
		if (hunger.getValue () <= getHungerPerDay () * nightTimeProgressAmount) {
			Debug.Log("You Are Dead!");
			if (!dead)
				StartCoroutine(deathScreen());
		} else {
			StartCoroutine(dayOver());
		}
	}

	public void setDayProgress(float change){
		// Steps the index back after removing a null listener so the next entry is not skipped.
		for(int i=0;i<progressListeners.Count;i++){
			if(progressListeners[i]==null){
				progressListeners.RemoveAt(i);
				i--;
			}else{
				progressListeners[i].onDayProgress(change);
			}
		}
	}

	public void setDayOver(){
		for(int i=0;i<progressListeners.Count;i++){
			if(progressListeners[i]==null){
				progressListeners.RemoveAt(i);
				i--;
			}else{
				progressListeners[i].onDayOver();
			}
		}
	}

	public void addProgressListener(ProgressListener listener){
		progressListeners.Add (listener);
	}

	public void removeProgressListener(ProgressListener listener){
		progressListeners.Remove (listener);
	}

	/// <summary>
	/// Hunger drops by the progress fraction times the daily hunger; 0.1 progress at 25 per day
	/// costs 2.5.
	/// </summary>
	public void onDayProgress (float amount)
	{
		hunger.modifyValue(-amount*getHungerPerDay());
	}


	public float getHungerPerDay(){
		if (playerPosioned > 0) {
			return hungerPerDay*posionedModifier;
		}

		return hungerPerDay;
	}

	public void goToBedEarly(){
		triggerGoToSleep ();
	}

	/// <summary>
	/// Night sequence: freeze the player and fade in the sleep screen, fast-forward time, reset and
	/// heal, compute the morning fatigue, broadcast the night's progress, change season, save, then
	/// animate the bars once the player continues.
	/// </summary>
	IEnumerator dayOver(){
		GoogleAnalytics.logScreen("Day Over");

		night = true;
		// Incremented before any waiting, so the season checks below see the new day's number.
		dayNumber++;

		// Lets a running action finish before control is taken away.
		while (hudController.performingAction) {
			yield return null;
		}

		playerController.canControl = false;

		if (hudController.open) {
			hudController.closeInventory ();
		}

		playerController.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

		sleepContent.setUpContent (SleepContentController.ContentType.RandomNight, true);

		// Measured before the player is moved back to the origin, which is why it is taken here.
		float playerDistanceFromCamp = Vector3.Distance (player.transform.position, new Vector3 (0, 0, 0));

		playerHadToWalkBackBuff = playerDistanceFromCamp > walkBackPenatlyDistance;
		

		int totalDistance = Mathf.RoundToInt(playerController.totalDailyDistance);
		// The daily distance counter starts again from zero for the next day.
		playerController.totalDailyDistance = 0;

		

		yield return new WaitForSeconds (sleepContent.fadeInTime);

		// Time.time advances nightScale times faster, so the loop below ends after nightLength
		// scaled seconds.
		Time.timeScale = nightScale;
		float nightOver = Time.time + nightLength;

		while (Time.time < nightOver) {
			yield return null;
		}

		// Normal speed is restored before the player is moved and the bars are recomputed.
		Time.timeScale = 1;
		yield return null;

		player.position = new Vector3 (0, 0, 0);
		fatigue.healPlayer (1);
		hunger.healPlayer (1);

		playerPosioned--;
		if (playerPosioned < 0)
			playerPosioned = 0;


		// Sleep starts from half of the remaining fatigue, and the bonuses below are added to
		// fatigueTo.
		float fatigueStart = fatigue.getValue ()/2;
		float fatigueTo = fatigue.getValue ()/2;
		float hungerStart = hunger.getValue ();

		hadFireLastNight = fire.onFire;

		// A burning fire adds half the bar's maximum.
		if (hadFireLastNight) {
			fatigueTo += fatigue.getMaxValue () / 2;
		}

		// Hunger above two thirds of max adds three barValue, above one third adds two, any hunger
		// above zero adds one, and zero adds nothing.
		if (hunger.getValue() > hunger.getMaxValue () * 0.66f) {
			fatigueTo += fatigue.barValue * 3;
		} else if (hunger.getValue () > hunger.getMaxValue () * 0.33f) {
			fatigueTo += fatigue.barValue * 2;
		} else if (hunger.getValue()>0) {	
			fatigueTo += fatigue.barValue * 1;
		}

		if (hudController.hasItemInCamp(InventoryItem.Item.Blanket,true)) {
			fatigueTo += fatigue.getMaxValue () * 0.15f;
		}

		// Walking back makes the animation start from empty and halves the target. For example,
		// with max 100, fatigue 40, barValue 10, a fire, high hunger and a blanket: 20 + 50 + 30 +
		// 15 = 115, halved to 57.5; without the walk back it would be clamped to 100.
		if (playerHadToWalkBackBuff) {
			fatigueStart = 0;
			fatigueTo/=2;
		}

		if (fatigueTo > fatigue.getMaxValue ()) {
			fatigueTo = fatigue.getMaxValue ();
		}

		// The night's progress is broadcast here, draining hunger and burning fire logs, after
		// hungerStart was captured, so the morning animation runs from the pre-night hunger to the
		// post-night hunger.
		setDayProgress (nightTimeProgressAmount);
		setDayOver ();

		bool showGettingChilly=false;
		bool showGettingWarm = false;
		// Counting from the incremented day, days 3, 8, 13 and so on warn of the coming change,
		// and days 4, 9, 14 and so on flip the season.
		if(dayNumber%5==3){
			if(season == SeasonObject.Season.Summer){
				showGettingChilly = true;
			}else{
				showGettingWarm = true;
			}
		}

		if (dayNumber % 5 == 4) {
			season = (season == SeasonObject.Season.Summer)?SeasonObject.Season.Winter:SeasonObject.Season.Summer;
		}

		objectSpawner.GetComponent<ObjectSpawner> ().changeSeason (season);

		// Saves the computed morning targets rather than the current bar values, because the bars
		// are only animated to those targets after the player continues.
		saveGame(fatigueTo,fatigue.getDamagedBars(),hunger.getValue(),hunger.getDamagedBars(),playerPosioned);

		sleepContent.onLoadingDone();

		while (!sleepContent.shouldContinue()) {
			yield return null;
		}

		if (showGettingChilly) {
			ThoughtController.instance.showMessage ("It's getting chilly, winter is coming soon.", ThoughtController.DisplayLength.Long, null);
		} else if (showGettingWarm) {
			ThoughtController.instance.showMessage ("It's getting warmer, summer is coming soon.", ThoughtController.DisplayLength.Long, null);
		}
		
		SoundController.instance.makeClickSound();
		sleepContent.hideAll (true);

		if (!hadFireLastNight) {
			ThoughtController.instance.showMessage ("A Fire Would Be Nice To Stay Warm", ThoughtController.DisplayLength.Short, null);
		}

		float fadeStart = Time.time; // Fade->In
		float hungerTo = hunger.getValue ();

		showSleepBuff = true;

		// The bars are interpolated over fadeLengthIn seconds. The loop exits before t reaches 1,
		// so the exact targets are set afterwards.
		while (Time.time<fadeStart+fadeLengthIn) {
			float t = (Time.time-fadeStart)/fadeLengthIn;

			fatigue.setValue(Mathf.Lerp(fatigueStart,fatigueTo,t));
			hunger.setValue(Mathf.Lerp(hungerStart,hungerTo,t));

			yield return null;
		}
		fatigue.setValue(fatigueTo);
		hunger.setValue(hungerTo);

		playerController.canControl = true;
		hudController.stopPerformingAction ();

		night = false;

		// The sleep buff indicators stay visible for 3 seconds after control returns.
		yield return new WaitForSeconds (3);

		showSleepBuff = false;
	}

	public bool getShowWalkBackBuff(){
		return showSleepBuff && playerHadToWalkBackBuff;
	}

	public bool getShowSleepBuff(){
		return showSleepBuff;
	}

	public bool getShowFireSleep(){
		return showSleepBuff && hadFireLastNight;
	}

	/// <summary>
	/// Checks the camp for a blanket now, unlike the fire and walk-back getters, which use values
	/// recorded at wake-up.
	/// </summary>
	public bool getBlanketSleep(){
		return showSleepBuff && hudController.hasItemInCamp(InventoryItem.Item.Blanket,true);
	}

	/// <summary>
	/// Death sequence: marks the player dead and night, stops input and inventory, waits for the
	/// player to continue, then deletes the save and loads the main menu.
	/// </summary>
	IEnumerator deathScreen(){
		night = true;
		dead = true;

		hudController.stopPerformingAction ();
		playerController.canControl = false;

		if (hudController.open) {
			hudController.closeInventory ();
		}

		playerController.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		sleepContent.setUpContent (SleepContentController.ContentType.Death, true);

		sleepContent.onLoadingDone();

		while (!sleepContent.shouldContinue()) {
			yield return null;
		}

		SoundController.instance.makeClickSound();
		deleteGame ();
		StartCoroutine (loadLevel ("MainMenu"));
	}

	public void deleteGame(){
		SaveContainer.getCurrentSave ().deleteSelf ();
	}

	/// <summary>
	/// Saves with the bars' current values; dayOver uses the overload with explicit values instead.
	/// </summary>
	public void saveGame(){
		saveGame (fatigue.getValue(), fatigue.getDamagedBars(), hunger.getValue(),hunger.getDamagedBars(),playerPosioned);
	}

	public void saveGame(float fatigue, int fatigueDamage, float hunger, int hungerDamage, int posionedDays){
		Debug.Log ("Save");

		SaveContainer save = getSaveContainer (fatigue, fatigueDamage, hunger, hungerDamage, posionedDays);

		// Sets the Load flag so later saves reuse the loaded container instead of starting a new
		// save file.
		OMOPlayerPrefs.SetInt ("Load",1); // TRUE
		save.saveMeAsCurrent (player.transform.position);
	}

	public SaveContainer getSaveContainer(float fatigue, int fatigueDamage, float hunger, int hungerDamage, int posionedDays){
		SaveContainer save = null;
		// Reuses the container on disk when the Load flag is set. If that yields null, a new save
		// file path is chosen and a fresh container is made; either way all stats below are
		// overwritten.
		if (OMOPlayerPrefs.GetInt ("Load", 0) != 0) {
			save = ObjectSpawner.loadSaveContainer ();
		}

		if (save == null) {
			SaveContainer.getAndSetNextSaveFilePath ();
			save = new SaveContainer ();
		}

		//Take Screenshot
		save.saveScreenShot (screenShotCamera.takeScreenShot ());

		//Basic Stats
		save.fatigue = fatigue;
		save.hunger = hunger;
		save.fatigueDamaged = fatigueDamage;
		save.hungerDamaged = hungerDamage;
		save.posionedDays = posionedDays;
		save.dayNumber = dayNumber;
		save.secondsPlayed = totalSecs;

		save.gender = player.GetComponent<PlayerController> ().gender;
		save.winter = (season == SeasonObject.Season.Winter);
		save.hasBackpackAddOn = hudController.hasBackPackAddOn;
		// Maps the scene name to a camp index; any unlisted scene name falls back to 0, the same
		// as Woodland.
		save.campOn = Application.loadedLevelName.Equals ("Woodland") ? 0 : Application.loadedLevelName.Equals ("WoodlandLake") ? 1 : Application.loadedLevelName.Equals ("Alpine") ? 2 : Application.loadedLevelName.Equals ("Mountain") ? 3 : 0;

		SaveCamp camp = new SaveCamp ();

		//Camp Stats
		camp.name = Application.loadedLevelName;

		camp.fire = fire.totalLogs;
		camp.onFire = fire.onFire;
		camp.onEmbers = fire.onEmbers;

		//Inventory Items
		save.inventoryItems.Clear ();
		for(int i=0;i<hudController.items.Length;i++){
			save.inventoryItems.Add(new SaveInventoryItem((int)hudController.items[i].item,hudController.items[i].total));
		}

		//Dropped Items
		GameObject []dropped = GameObject.FindGameObjectsWithTag ("DroppedItem");
		for(int i=0;i<dropped.Length;i++){
			// Only dropped items whose startIndex is -1 are written to the camp.
			if (dropped[i].transform.GetComponent<InventoryItemIndex> ().startIndex == -1) {
				camp.droppedItems.Add (new SaveDroppedItem((int)dropped[i].transform.GetComponent<InventoryItemIndex> ().item.item, dropped[i].transform.GetComponent<InventoryItemIndex> ().item.total, dropped[i].transform.position.x,dropped[i].transform.position.y,dropped[i].transform.position.z));
			}
		}

		//Grid
		for(int i=0;i<objectSpawner.GetComponent<ObjectSpawner>().grid.Count;i++){
			camp.gridItems.Add(new SaveGridItem(objectSpawner.GetComponent<ObjectSpawner>().grid[i].x,objectSpawner.GetComponent<ObjectSpawner>().grid[i].y));
		}

		//Objects
		for (int i=0;i<objectSpawner.childCount;i++){
			string name = objectSpawner.GetChild(i).name.Substring(0,objectSpawner.GetChild(i).name.Length-7);
			// Snow variants are saved as the same object type as their plain form, and children
			// whose trimmed name matches no case are not saved.
			switch(name){
			case "TreeA":
			case "TreeASnow":
				// The attribute is the text "True" while the tree still carries the Tree tag and
				// "False" otherwise; berry bushes do the same with the BerryBush tag.
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.TreeA,(objectSpawner.GetChild(i).tag=="Tree").ToString(), objectSpawner.GetChild(i).transform.position));
				break;
			case "TreeB":
			case "TreeBSnow":	
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.TreeB, (objectSpawner.GetChild(i).tag=="Tree").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "TreeC":
			case "TreeCSnow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.TreeC, (objectSpawner.GetChild(i).tag=="Tree").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "TreeD":
			case "TreeDSnow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.TreeD, (objectSpawner.GetChild(i).tag=="Tree").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "BerryBush":
			case "BerryBushSnow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.BerryBush, (objectSpawner.GetChild(i).tag=="BerryBush").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "BanesBerryBush":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.BanesBerryBush, (objectSpawner.GetChild(i).tag=="BerryBush").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "LingonBerryBush":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.LingonBerryBush, (objectSpawner.GetChild(i).tag=="BerryBush").ToString(),objectSpawner.GetChild(i).transform.position));
				break;
			case "BunnyHole":
			case "BunnyHoleSnow":
				// Animals counted in the hole plus those currently present as child objects of the
				// hole.
				int totalInHole = objectSpawner.GetChild(i).transform.GetComponent<BunnyHoleController>().totalBunniesInHole+objectSpawner.GetChild(i).transform.childCount;
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.BunnyHole,""+totalInHole, objectSpawner.GetChild(i).transform.position));
				break;
			case "LemmingHole":
				int totalLemmingInHole = objectSpawner.GetChild(i).transform.GetComponent<BunnyHoleController>().totalBunniesInHole+objectSpawner.GetChild(i).transform.childCount;
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.LemmingHole,""+totalLemmingInHole, objectSpawner.GetChild(i).transform.position));
				break;
			case "GrassClump":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.GrassClump,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "FallenTree":
			case "SnowFallenTree":	
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.FallenTree,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "BigRock":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.BigRock,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "Butterfly":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Butterfly,""+objectSpawner.GetChild(i).transform.GetComponent<ButterflyController>().type, objectSpawner.GetChild(i).transform.position));
				break;
			case "Fox":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Fox,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "Deer":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Deer,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "DallSheep":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.DallSheep,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "Squirrel":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Squirrel,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "Rock1":
			case "Rock1Snow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Rock,"1", objectSpawner.GetChild(i).transform.position));
				break;
			case "Rock2":
			case "Rock2Snow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Rock,"2", objectSpawner.GetChild(i).transform.position));
				break;
			case "Rock3":
			case "Rock3Snow":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Rock,"3", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower1":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"1", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower2":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"2", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower3":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"3", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower4":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"4", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower5":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"5", objectSpawner.GetChild(i).transform.position));
				break;
			case "Flower6":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Flower,"6", objectSpawner.GetChild(i).transform.position));
				break;
			case "Trap":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Trap,""+objectSpawner.GetChild(i).transform.GetComponent<TrapController>().getState(), objectSpawner.GetChild(i).transform.position));
				break;
			case "Fireweed":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Fireweed,""+objectSpawner.GetChild(i).transform.GetComponent<FireweedController>().getState(), objectSpawner.GetChild(i).transform.position));
				break;
			case "Snare":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.Snare,""+objectSpawner.GetChild(i).transform.GetComponent<SnareController>().getState(), objectSpawner.GetChild(i).transform.position));
				break;
			case "FlintRock":
				camp.objects.Add (new SaveObject ((int)SaveObject.Object.FlintRock,"", objectSpawner.GetChild(i).transform.position));
				break;
			case "RockGrassClumpA":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.RockGrassClumpA,"",objectSpawner.GetChild(i).transform.position));
				break;
			case "RockGrassClumpB":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.RockGrassClumpB,"",objectSpawner.GetChild(i).transform.position));
				break;
			case "RockGrassClumpC":	
				camp.objects.Add (new SaveObject((int)SaveObject.Object.RockGrassClumpC,"",objectSpawner.GetChild(i).transform.position));
				break;
			case "AlpineFlowerGroup":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.AlpineFlowerGroup,objectSpawner.GetChild(i).GetComponent<AlpineFlowerGroup>().getAttributes(),objectSpawner.GetChild(i).transform.position));
				break;
			case "FoodCache":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.FoodCache,objectSpawner.GetChild(i).GetComponent<ExtraInventoryController>().getAttributes(),objectSpawner.GetChild(i).transform.position));
				break;
			case "IceHole":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.IceHole,""+objectSpawner.GetChild(i).GetComponent<IceHoleController>().getAttributes(),objectSpawner.GetChild(i).transform.position));
				break;
			case "Ptarmigan":
				camp.objects.Add (new SaveObject((int)SaveObject.Object.Ptarmigan,"",objectSpawner.GetChild(i).transform.position));
				break;
			}
		}

		// ExtraInventoryController objects without a SpriteRenderer are saved separately as
		// ExtraInventory entries, found scene-wide rather than under the spawner.
		foreach (ExtraInventoryController obj in GameObject.FindObjectsOfType (typeof(ExtraInventoryController))) {
			if(obj.GetComponent<SpriteRenderer>()==null){
				camp.objects.Add (new SaveObject((int)SaveObject.Object.ExtraInventory,obj.getAttributes(),obj.transform.position));
			}
		}

		save.addSaveCamp (camp);
		return save;
	}

	IEnumerator loadLevel(string levelName ){
		// Loads the scene asynchronously; the coroutine resumes once the load completes.
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		yield return async;
		Debug.Log("Loading complete");
	}

	public void damagePlayer(int fatigueDamage){
		fatigue.addDamagedBars (fatigueDamage);

		// Sleep is forced only when the damaged bar count equals exactly 6 after adding.
		if (fatigue.getDamagedBars () == 6) {
			triggerGoToSleep ();
		}
	}

	public void posionPlayer(int totalDays){
		// Replaces any remaining poison days rather than adding to them.
		playerPosioned = totalDays;
	}
}
