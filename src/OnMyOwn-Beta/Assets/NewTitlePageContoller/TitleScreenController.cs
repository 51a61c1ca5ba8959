/*
 * Plays a splash sequence once per run, then hands off to the title main menu. On the first scene
 * load, the static firstLoad flag lets Start run showTitleScreen, which fades three
 * backdrop-and-logo stages in and out and then shows the press-enter prompt. On later loads, Start
 * hides everything and goes straight to CloseAndContinue. While the sequence runs, showing is true
 * and a click, gamepad A or touch end cuts the current stage short. Afterwards, Update waits for a
 * finished touch, which sets Touch input and runs a black fade whose callback loads all saves;
 * OnLoadedCompleted then shows the title main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenController : MonoBehaviour {

    public Image ivBackDrop;

    public Image ivBeachBackground;
    public Image ivBeachLogo;

    public Image ivIxriNiaBackground;
    public Image ivIxriNiaLogo;

    public Image ivOMOTitleBackground;
    public Image ivOMOTitleLogo;
    public GameObject pressEnterObject;

    public float fadeInTime;
    public float fadeOutTime;
    public float showLogoForSeconds;
    public float waitForOMOTile;
    public float waitForEnter;

    public TitleScreenMainmenu titleScreenMainMenu;

    public bool allowController = false;

    /// <summary>
    /// True from the start of the sequence until an input type is chosen. Update accepts the
    /// starting touch only while this is true and showing is false.
    /// </summary>
    private bool active = false;

    /// <summary>
    /// Static, so it survives scene reloads within one run; only the first Start plays the splash.
    /// </summary>
    private static bool firstLoad = true;

    private bool showing = false;

    //Showing it again after you exit game

    // Use this for initialization
    void Awake() {
        // Starts preference initialisation with a callback that does nothing.
        OMOPlayerPrefs.InitPlayerPrefs(delegate (bool b) { });
    }

    void Start () {
        
        if (firstLoad) {
            firstLoad = false;
            StartCoroutine(showTitleScreen());
        } else {
            showing = false;
            active = false;
            hideAll();
            // Later loads skip the splash and the input prompt and load saves at once.
            CloseAndContinue(true);
        }
    }

    void Update () {
        if (active && !showing) {


            // Only the end of the first touch starts the game here.
            if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                    closeAndSetInput(InputController.InputType.Touch);
                }
            }
        }
    }

    /// <summary>
    /// Takes the controller path: sets Controller input and runs the same fade-and-continue
    /// sequence.
    /// </summary>
    private void OnSetUpDone(bool b) {
        Debug.Log("Set Up Done");
        closeAndSetInput(InputController.InputType.Controller);
    }

    /// <summary>
    /// Clearing active first stops Update from starting the fade a second time. The fade calls
    /// CloseAndContinue when done.
    /// </summary>
    private void closeAndSetInput(InputController.InputType input) {
        active = false;
        InputController.setInput(input);
        TitleScreenBlackScreenFade.fadeInOut(new Action<bool>(CloseAndContinue));
    }

    /// <summary>
    /// Starts loading all saves with OnLoadedCompleted as the callback, then hides the splash
    /// images.
    /// </summary>
    public void CloseAndContinue(bool b) {
        SaveContainer.loadAllSaves(new Action<bool>(OnLoadedCompleted)); 
        hideAll();
    }

    public void TempDelete(bool b) {
    }

    public void OnLoadedCompleted(bool b) {
        Debug.Log("Loaded Completed!");
        titleScreenMainMenu.onShow();
    }

    private void hideAll() {
        ivBackDrop.enabled = false;

        ivBeachBackground.enabled = false;
        ivBeachLogo.enabled = false;

        ivIxriNiaBackground.enabled = false;
        ivIxriNiaLogo.enabled = false;

        ivOMOTitleBackground.enabled = false;
        ivOMOTitleLogo.enabled = false;

        pressEnterObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each stage enables its images, fades alpha in linearly over fadeInTime, holds, then fades
    /// out over fadeOutTime. shouldSkip is true only on the frame of a press, and no yield
    /// separates a loop exit from the next check, so one press skips the rest of its stage in that
    /// frame. For example, a click during the beach logo fade-in also skips that stage's hold and
    /// fade-out.
    /// </summary>
    private IEnumerator showTitleScreen() {
        showing = true;
        active = true;

        //Show black screen and background
        hideAll();
        ivBackDrop.enabled = true;
        ivBeachBackground.enabled = true;
        // The beach background starts fully opaque; only its logo fades in.
        setAlpha(ivBeachBackground, 1);
        yield return new WaitForSeconds(1);

        //fade in icon and show
        ivBeachLogo.enabled = true;
        float fadeIn = Time.time;
        while (Time.time - fadeIn < fadeInTime && !shouldSkip()) {
            // Alpha is the fraction of time elapsed: with fadeInTime 2, alpha is 0.25 after 0.5 s.
            // The loop stops short of 1, so alpha is set to 1 afterwards, which also covers a
            // skip.
            float t = (Time.time - fadeIn) / fadeInTime;
            setAlpha(ivBeachLogo, t);
            yield return null;
        }
        setAlpha(ivBeachLogo, 1);

        if (!shouldSkip()) {
            yield return new WaitForSeconds(showLogoForSeconds);
        }

        //fade out icon and background
        float fadeOut = Time.time;
        while (Time.time - fadeOut < fadeOutTime && !shouldSkip()) {
            float t = (Time.time - fadeOut) / fadeOutTime;
            setAlpha(ivBeachLogo, 1 - t);
            setAlpha(ivBeachBackground, 1 - t);
            yield return null;
        }       
        ivBeachBackground.enabled = false;
        ivBeachLogo.enabled = false;



        // One frame passes between stages, so a click or touch end that skipped this stage, each
        // lasting one frame, no longer counts when the next stage begins.
        yield return null;

        //fade in icon and background
        ivIxriNiaBackground.enabled = true;
        fadeIn = Time.time;
        while (Time.time - fadeIn < fadeInTime && !shouldSkip()) {
            float t = (Time.time - fadeIn) / fadeInTime;
            setAlpha(ivIxriNiaBackground, t);
            yield return null;
        }

        setAlpha(ivIxriNiaBackground, 1);
        ivIxriNiaLogo.enabled = true;
            fadeIn = Time.time;
            while (Time.time - fadeIn < fadeInTime && !shouldSkip()) {
                float t = (Time.time - fadeIn) / fadeInTime;
                setAlpha(ivIxriNiaLogo, t);
                yield return null;
            }
            setAlpha(ivIxriNiaLogo, 1);

        if (!shouldSkip()) {
            yield return new WaitForSeconds(showLogoForSeconds);
        }

        //fade out icon and background
        fadeOut = Time.time;
        while (Time.time - fadeOut < fadeOutTime && !shouldSkip()) {
            float t = (Time.time - fadeOut) / fadeOutTime;
            setAlpha(ivIxriNiaLogo, 1 - t);
            setAlpha(ivIxriNiaBackground, 1 - t);
            yield return null;
        }
        ivIxriNiaBackground.enabled = false;
        ivIxriNiaLogo.enabled = false;





        yield return null;

        //fade in icon and background
        ivOMOTitleBackground.enabled = true;
        fadeIn = Time.time;
        while (Time.time - fadeIn < fadeInTime && !shouldSkip()) {
            float t = (Time.time - fadeIn) / fadeInTime;
            setAlpha(ivOMOTitleBackground, t);
            yield return null;
        }
        setAlpha(ivOMOTitleBackground, 1);

        // The title background is held for waitForOMOTile before its logo fades in.
        if (!shouldSkip()) {
            yield return new WaitForSeconds(waitForOMOTile);
        }
        ivOMOTitleLogo.enabled = true;
        fadeIn = Time.time;
        while (Time.time - fadeIn < fadeInTime && !shouldSkip()) {
            float t = (Time.time - fadeIn) / fadeInTime;
            setAlpha(ivOMOTitleLogo, t);
            yield return null;
        }
        setAlpha(ivOMOTitleLogo, 1);

        if (!shouldSkip()) {
            yield return new WaitForSeconds(waitForEnter);
        }
        yield return null;

        // The prompt appears and showing clears, which lets Update accept the starting touch.
        pressEnterObject.gameObject.SetActive(true);
        showing = false;
    }

    /// <summary>
    /// Color is a struct, so it is copied, changed and assigned back; setting iv.color.a directly
    /// would not compile.
    /// </summary>
    private void setAlpha(Image iv, float alpha) {
            Color c = iv.color;
            c.a = alpha;
            iv.color = c;

    }

    public bool isActive() {
        return active;
    }

    /// <summary>
    /// True on the frame of a left mouse press, a gamepad A press, or the end of the first touch.
    /// The null check skips the A button test when getSoloGamePad returns null.
    /// </summary>
    public bool shouldSkip() {
        return Input.GetMouseButtonDown(0) ||
            (GPInputController.getInstance().getSoloGamePad() != null && GPInputController.getInstance().getSoloGamePad().getAButton().down) ||
            (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended);
    }
}
