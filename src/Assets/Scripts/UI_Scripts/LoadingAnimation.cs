/*
 * Drives a status image and a row of animated dots for loading, saving, start-game and death
 * screens. The try methods switch exclusively among three flags, and Update reads them each frame
 * with death taking priority. onClick forwards to sleepContent only in the start-game state. The
 * death flag is set by showYouAreDead, and none of the try methods clear it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour {

	public Image ivImage;
	public Image[] dots;
	public float dotRate;
	bool showLoading = false;
	bool showSaving = false;
	bool showStartGame = false;
	public SleepContentController sleepContent;
	public Color loadingColor;
	public Color startGameColor;
	public Sprite loadingSprite;
	public Sprite savingSprite;
	public Sprite startGameSprite;
	public Sprite yourDeadSprite;
	bool showYoureDead = false;
	
	// Update is called once per frame
	void Update ()
	{
		if(showLoading || showSaving)
		{
			for(int i=0; i < dots.Length; i++)
			{
				// Unscaled time keeps the dots moving while the time scale is zero. The rounded
				// step cycles 0, 1, 2 and dot i shows when step >= i. Example: dotRate 2 at time
				// 1.2 gives round(2.4) = 2, so dots 0 to 2 show.
				dots[i].enabled = Mathf.RoundToInt(Time.unscaledTime * dotRate)%3 >= i;
				dots[i].color = loadingColor;
			}
		}
		// In the death state, dots enabled just above are disabled again in the same frame.
		if(showYoureDead)
		{
			ivImage.enabled = true;
			ivImage.color = startGameColor;
			ivImage.sprite = yourDeadSprite;
			for(int i=0; i < dots.Length; i++)
			{
				dots[i].enabled = false;
			}
		}
		else if(showLoading)
		{
			ivImage.enabled = true;
			ivImage.color = loadingColor;
			ivImage.sprite = loadingSprite;
		}
		else if(showSaving)
		{
			ivImage.enabled = true;
			ivImage.color = loadingColor;
			ivImage.sprite = savingSprite;
		}
		else if(showStartGame)
		{
			ivImage.enabled = true;
			ivImage.color = startGameColor;
			ivImage.sprite = startGameSprite;
			for(int i=0; i < dots.Length; i++)
			{
				dots[i].enabled = false;
			}
		}
		else
		{
			for(int i=0; i < dots.Length; i++)
			{
				dots[i].enabled = false;
			}
			ivImage.enabled = false;
		}
	}

	public void onClick()
	{
		if(showStartGame)
		{
			sleepContent.onContinueButton();
		}
	}

	public void tryShowLoading()
	{
		showLoading = true;
		showSaving = false;
		showStartGame = false;
	}

	public void tryShowSaving()
	{
		showLoading = false;
		showSaving = true;
		showStartGame = false;
	}
	public void showYouAreDead()
	{
		showYoureDead = true;
	}

	public void tryShowStartGame()
	{
		showLoading = false;
		showSaving = false;
		showStartGame = true;
	}
}
