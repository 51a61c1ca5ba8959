/*
 * Drives a full-screen canvas shown between days. setUpContent fills a quote and two lines chosen
 * by ContentType from DayController.instance, starts the matching loading animation and shows
 * everything, faded or at once. onLoadingDone reveals the continue object, and onContinueButton
 * sets a flag that a polling caller reads through shouldContinue until the next setUpContent
 * clears it. hideAll fades texts and background out and then disables them and the canvas, while
 * the black-background pair changes only the background's alpha and reports completion through a
 * callback. Every fade is a coroutine lerping alpha over fadeInTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SleepContentController : MonoBehaviour {

	public enum ContentType {StartFixedQuoteAndAll, JourneyFixedQuote, RandomNight, Death};

	public Image background;
	public Text quoteText;
	public Text quoteAuthorText;
	public Text line1Text;
	public Text line2Text;
	public GameObject continueObject;
	public LoadingAnimation loadingAnimation;
	public float fadeInTime = 1;

	bool continuePressed = false;

	public void setUpContent(ContentType type, bool fade)
	{
		DayController day = DayController.instance;
		GetComponent<Canvas>().enabled = true;
		// Clears a press left over from an earlier showing, so shouldContinue stays false until
		// the player presses again.
		continuePressed = false;
		continueObject.SetActive(false);

		// Only RandomNight picks a random quote; integer Random.Range excludes its upper bound, so
		// with 5 quotes it gives 0 to 4. The other types use quote 0, so quote needs at least one
		// entry and quoteAuthor at least as many as quote.
		int quoteIndex = (type == ContentType.RandomNight) ? Random.Range(0, day.quote.Length) : 0;
		// Death leaves both quote texts empty.
		quoteText.text = (type == ContentType.Death) ? "" : day.quote[quoteIndex];
		quoteAuthorText.text = (type == ContentType.Death) ? "" : day.quoteAuthor[quoteIndex];

		if(type == ContentType.StartFixedQuoteAndAll)
		{
			line1Text.text = day.startGameText1;
			line2Text.text = day.startGameText2;
			loadingAnimation.tryShowLoading();
		}
		else if(type == ContentType.JourneyFixedQuote)
		{
			line1Text.text = day.passedJourneyText1;
			line2Text.text = day.passedJourneyText2;
			loadingAnimation.tryShowLoading();
		}
		else if(type == ContentType.RandomNight)
		{
			// For example, dayNumber 3 shows "Day 4".
			line1Text.text = "Day " + (day.dayNumber + 1);
			line2Text.text = "";
			loadingAnimation.tryShowSaving();
		}
		else
		{
			line1Text.text = day.deathJourneyText1;
			line2Text.text = day.deathJourneyText2;
			loadingAnimation.showYouAreDead();
		}

		// Everything is re-enabled here because hideContent disables these elements after a fade
		// out.
		background.enabled = true;
		quoteText.enabled = true;
		quoteAuthorText.enabled = true;
		line1Text.enabled = true;
		line2Text.enabled = true;

		if(fade)
		{
			// Fades in texts as well as background, keeps them shown afterwards and has no
			// callback.
			StartCoroutine(fadeContent(0, 1, true, false, null));
		}
		else
		{
			setAlpha(1, true);
		}
	}

	public void onLoadingDone()
	{
		continueObject.SetActive(true);
		loadingAnimation.tryShowStartGame();
	}

	public void onContinueButton()
	{
		continuePressed = true;
	}

	public bool shouldContinue()
	{
		return continuePressed;
	}

	public void hideAll(bool fade)
	{
		continueObject.SetActive(false);
		if(fade)
		{
			// Fades to 0 and then disables all elements and the canvas, so the next setUpContent
			// must enable them again.
			StartCoroutine(fadeContent(1, 0, true, true, null));
		}
		else
		{
			hideContent();
		}
	}

	public void showBackgroundBlack(bool fade, System.Action<bool> onDone)
	{
		GetComponent<Canvas>().enabled = true;
		background.enabled = true;
		if(fade)
		{
			// Only the background fades here; the texts keep their alpha, and onDone gets true
			// when the fade ends.
			StartCoroutine(fadeContent(0, 1, false, false, onDone));
		}
		else
		{
			setAlpha(1, false);
			// The unfaded path calls onDone directly, so a callback must be passed; only the
			// coroutine checks for null.
			onDone(true);
		}
	}

	public void hideBackgroundBlack(bool fade, System.Action<bool> onDone)
	{
		// Leaves the canvas and background enabled, only transparent.
		if(fade)
		{
			StartCoroutine(fadeContent(1, 0, false, false, onDone));
		}
		else
		{
			setAlpha(0, false);
			onDone(true);
		}
	}

	IEnumerator fadeContent(float from, float to, bool withTexts, bool hideAfter, System.Action<bool> onDone)
	{
		float fadeStart = Time.time;
		// Alpha follows elapsed Time.time; with fadeInTime 1, a frame 0.25 s in gives Lerp(0, 1,
		// 0.25) = 0.25. The last frame may stop short, so the exact target is set after the loop,
		// and a fadeInTime of 0 skips the loop entirely.
		while(Time.time < fadeStart + fadeInTime)
		{
			setAlpha(Mathf.Lerp(from, to, (Time.time - fadeStart) / fadeInTime), withTexts);
			yield return null;
		}
		setAlpha(to, withTexts);

		if(hideAfter)
		{
			hideContent();
		}
		if(onDone != null)
		{
			onDone(true);
		}
	}

	void hideContent()
	{
		background.enabled = false;
		quoteText.enabled = false;
		quoteAuthorText.enabled = false;
		line1Text.enabled = false;
		line2Text.enabled = false;
		GetComponent<Canvas>().enabled = false;
	}

	/// <summary>
	/// With withTexts false, text alphas are left as they are, so the black-background fades never
	/// touch the texts.
	/// </summary>
	void setAlpha(float alpha, bool withTexts)
	{
		setAlpha(background, alpha);
		if(withTexts)
		{
			setAlpha(quoteText, alpha);
			setAlpha(quoteAuthorText, alpha);
			setAlpha(line1Text, alpha);
			setAlpha(line2Text, alpha);
		}
	}

	void setAlpha(Graphic graphic, float alpha)
	{
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}
}
