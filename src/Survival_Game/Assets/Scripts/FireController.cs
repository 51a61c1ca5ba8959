/*
 * Models the camp fire as a log count that burns down with day progress; DayController reads its
 * flags for warmth, sleep bonuses and save data. While burning, onDayProgress removes logsPerDay
 * per full day and lets the count fall below zero down to emberValue, the range where embers still
 * glow. addLog relights glowing embers into flame, and Update mirrors the count and flags onto log
 * sprites and particle emitters every frame.
 */
using UnityEngine;

public class FireController : MonoBehaviour, ProgressListener
{
	public static FireController instance;
	public bool onFire;
	public bool onEmbers;
	public ParticleSystem []emitters;

	public SpriteRenderer[] logs;
	public Sprite noEmbersSprite;
	public Sprite embersSprite;
	
	public int maxLogs = 3;
	public float totalLogs;
	public float logsPerDay = 3;
	/// <summary>
	/// Lowest value the log count can reach; between zero and this value the fire is out but embers
	/// may remain.
	/// </summary>
	public float emberValue = -2;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		modifyFire (onFire);
		
		for (int i=0; i<emitters.Length; i++) {	
			emitters [i].gameObject.SetActive (onFire);
		}

		DayController.instance.addProgressListener (this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		for (int i=0; i<logs.Length; i++) {
			logs [i].enabled = totalLogs > i;
		}

		for (int i=0; i<emitters.Length; i++) {	
			emitters [i].gameObject.SetActive (onFire);
		}

		transform.GetComponent<SpriteRenderer> ().sprite = onEmbers ? embersSprite : noEmbersSprite;
	}

	public bool startFire(){
		// A fire can only be lit from a cold pit with logs; glowing embers are relit by addLog
		// instead.
		if (!onFire && !onEmbers && totalLogs > 0) {
			modifyFire(true);
			return true;
		}
		return false;
	}

	public bool addLog(float logs){
		// A negative ember count is reset to zero first, so the cap check compares fresh logs
		// against maxLogs.
		if (totalLogs < 0)
			totalLogs = 0;
		if (totalLogs + logs <= maxLogs) {
			totalLogs += logs;
			if (onEmbers) {
				onFire = true;
			}
			return true;
		}
		return false;
	}

	public void onDayProgress (float amount)
	{
		if (totalLogs > emberValue) {
			// Logs burn while on fire or while the count is at or below zero. Example with
			// logsPerDay 3: one log and 0.5 progress drops to -0.5, the flame goes out and embers
			// remain; another 0.5 progress clamps to -2 and the embers go out.
			if(totalLogs<=0 || onFire)
				totalLogs -= amount * logsPerDay;

			if (totalLogs < emberValue)
				totalLogs = emberValue;
			
			if (onFire)
				onFire = totalLogs > 0;

			if (onEmbers)
				onEmbers = totalLogs > emberValue;
		}
		modifyFire(onFire);
	}

	public void onDayOver ()
	{
	}

	public void modifyFire(bool onFire){
		this.onFire = onFire;
		if (onFire) {
			onEmbers=true;
		}
		
		// Lower objects get a higher sorting order so they draw in front. At y = 2 the fire gets
		// -20, the emitters -18, and the logs -19, -18 and -17.
		int order = Mathf.RoundToInt (transform.position.y * -10);
		
		transform.GetComponent<AudioSource> ().mute = !onFire;
		
		GetComponent<Renderer> ().sortingLayerName = "GroundObjects";
		GetComponent<Renderer> ().sortingOrder = order;
		
		for (int i=0; i<emitters.Length; i++) {
			emitters [i].GetComponent<Renderer> ().sortingLayerName = "GroundObjects";
			emitters [i].GetComponent<Renderer> ().sortingOrder = order + 2;
		}
		
		for (int i=0; i<logs.Length; i++) {
			logs [i].sortingLayerName = "GroundObjects";
			logs [i].sortingOrder = order + i + 1;
		}
	}

	public bool hasRoomForLogs(float totalLogs){
		return maxLogs - this.totalLogs >= totalLogs;
	}

	public bool hasWood(){
		return totalLogs > 0;
	}
}
