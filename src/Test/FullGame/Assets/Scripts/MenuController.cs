/*
 * Runs the title screen: two splash fades, then a menu driven by pointer raycasts and a repeating
 * vertical axis, plus a settings page with back, two volume sliders and a restore entry. Update
 * redraws the highlight colours and arrows from selectedIndex every frame. New Game and Continue
 * store the Load preference and fade to black. A new game then opens the travel map at camp -1
 * without loading, waits for it to close, and fades into the mountains cutscene. Continue opens
 * the map at the saved camp with loading on and travel off.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour {

    // Colors for the text
    public Color selectedColor;
    public Color unselectedColor;
    /// <summary>
    /// On the main menu, selectedMenuItem reads 0 as new game, 1 continue, 2 settings, 3 quit and 4
    /// map pack. On the settings page, 0 is back and 1 and 2 are the effects and music sliders.
    /// </summary>
    public int selectedIndex;
    /// <summary>
    /// Update reads text[4] and indexes arrows in step with text, so text needs five entries and
    /// arrows at least as many as text.
    /// </summary>
    public Transform[] text;
    public SpriteRenderer[] arrows;
    public Camera menuCamera;
    public Camera cutsceneCamera;

    //Current Stage
    public Stage stage;
    /// <summary>
    /// Update handles input only in Menu. startFadeToCutScene moves on to Fading, and to CutScene
    /// for a new game, so menu input stops once a game starts.
    /// </summary>
    public enum Stage {Menu, StartFade, Fading, CutScene};
    public SpriteRenderer blackMenuFade;
    public SpriteRenderer blackCutSceneFade;
    public CutSceneTreeSpawner cutSceneTreeSpawner;

    //Menu Items
    public Transform menuObject;
    public Transform settingObject;
    public Transform backButton;

    //Splash
    public SpriteRenderer[] beachSpriteRenderers;
    public SpriteRenderer[] closeStudiosSpriteRenderers;

    //Continue
    public bool continueExist = false;
    public Transform restoreiOS;

    //Settings
    public bool settings;
    public SliderController fxSoundSlider;
    public SliderController musicSlider;

    //Repeat rate for joystick mostly
    private float lastTick = -10f;
    /// <summary>
    /// Each starts at -10 so the first held press acts at once; after that, steps repeat every
    /// tickSpeed seconds. Horizontal steps use unscaled time.
    /// </summary>
    private float lastHorTick = -10f;
    public float tickSpeed = 0.4f;
    public float fadeLengthOut = 1f;
    public float fadeLengthIn = 2f;
    public float splashTime = 1.5f;
    public float splashFadeTime = 0.5f;

    // Use this for initialization
    void Start () {
        cutsceneCamera.enabled = false;

        Debug.Log("Starting Splash Screen!");

        StartCoroutine(splashScreen());
        GoogleAnalytics.logScreen("Menu");

        restoreiOS.gameObject.SetActive(false);

    }

    /// <summary>
    /// Waits 1 s plus splashTime, fades the beachSpriteRenderers' alpha from 1 to 0 over
    /// splashFadeTime while keeping their colour, sets them exactly to 0, then starts the second
    /// splash.
    /// </summary>
    IEnumerator splashScreen() {
        Debug.Log("Splash Screen!");
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(splashTime);
        float startTime = Time.time;
        while ((Time.time - startTime) < splashFadeTime) {
            float percent = ((Time.time - startTime) / splashFadeTime);
            for (int i = 0; i < beachSpriteRenderers.Length; i++) {
                beachSpriteRenderers[i].color = new Color(beachSpriteRenderers[i].color.r, beachSpriteRenderers[i].color.g, beachSpriteRenderers[i].color.b, 1 - percent);
            }
            yield return null;
        }
        for (int i = 0; i < beachSpriteRenderers.Length; i++) {
            beachSpriteRenderers[i].color = new Color(beachSpriteRenderers[i].color.r, beachSpriteRenderers[i].color.g, beachSpriteRenderers[i].color.b, 0);
        }
        StartCoroutine(splashCloseStudiosScreen());
    }

    /// <summary>
    /// The same fade for the second set, except their colour is forced to white.
    /// </summary>
    IEnumerator splashCloseStudiosScreen() {
        Debug.Log("Splash Screen!");
        yield return new WaitForSeconds(splashTime);
        float startTime = Time.time;
        while ((Time.time - startTime) < splashFadeTime) {
            float percent = ((Time.time - startTime) / splashFadeTime);
            for (int i = 0; i < closeStudiosSpriteRenderers.Length; i++) {
                closeStudiosSpriteRenderers[i].color = new Color(1, 1, 1, 1 - percent);
            }
            yield return null;
        }
        for (int i = 0; i < closeStudiosSpriteRenderers.Length; i++) {
            closeStudiosSpriteRenderers[i].color = new Color(1, 1, 1, 0);
        }
    }

    // Update is called once per frame
    void Update () {
        // The map pack entry shows only until the pack is owned.
        text[4].gameObject.SetActive (!IAPController.hasMapPack());
        // Input is read only in the Menu stage and while the display input's main flag is active.
        if (stage == Stage.Menu && InputController.instance.displayInput.main.active) {
            if (settings) {
                // A release over back returns to the main menu with back selected. A release over
                // restore swaps the menu objects back and starts the restore, but leaves settings
                // set.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
                backButton.GetComponent<TextMesh>().color = unselectedColor;
                restoreiOS.GetComponent<TextMesh>().color = unselectedColor;
                if (hit.collider != null && hit.collider.transform.tag == "MenuButton") {
                    if (backButton.transform == hit.collider.transform) {
                        backButton.GetComponent<TextMesh>().color = selectedColor;
                        if (InputController.instance.displayInput.main.onUp) {
                            menuObject.gameObject.SetActive(true);
                            settingObject.gameObject.SetActive(false);
                            settings = false;
                            selectedIndex = 0;
                        }
                    }
                    if (restoreiOS.transform == hit.collider.transform) {
                        restoreiOS.GetComponent<TextMesh>().color = selectedColor;
                        if (InputController.instance.displayInput.main.onUp) {
                            menuObject.gameObject.SetActive(true);
                            settingObject.gameObject.SetActive(false);
                            IAPController.instance.restoreIOS();
                        }
                    }
                }

                // Keyboard or stick selection of index 0 highlights back. Both text colours are
                // reset to unselected above on every frame.
                if (selectedIndex == 0) {
                    backButton.GetComponent<TextMesh>().color = selectedColor;
                }
                if (InputController.instance.vertical.held && Time.time > lastTick + tickSpeed) {
                    lastTick = Time.time;
                    if (InputController.instance.vertical.value > 0) {
                        selectedIndex--;
                        // Up from 0 wraps to 3 when restore is visible and to 2 when it is hidden;
                        // down wraps the other way.
                        if (selectedIndex < 0) {
                            selectedIndex = 3 + (restoreiOS.gameObject.activeSelf?0:-1);
                        }
                    } else {
                        selectedIndex++;
                        if (selectedIndex >= 4 + (restoreiOS.gameObject.activeSelf ? 0 : -1)) {
                            selectedIndex = 0;
                        }
                    }
                }

                if (InputController.instance.enter.onDown && selectedIndex == 0) {
                    menuObject.gameObject.SetActive(true);
                    settingObject.gameObject.SetActive(false);
                    settings = false;
                    selectedIndex = 0;
                }

                // The left or right axis moves the selected slider by 0.1 per tick.
                fxSoundSlider.selected = (selectedIndex == 1);
                musicSlider.selected = (selectedIndex == 2);

                //Sliders
                if (selectedIndex == 1 || selectedIndex == 2) {
                    SliderController slider;
                    if (selectedIndex == 1) {
                        slider = fxSoundSlider;
                    } else {
                        slider = musicSlider;
                    }
                    if (InputController.instance.horizontal.held && Time.unscaledTime > lastHorTick + tickSpeed) {
                        lastHorTick = Time.unscaledTime;
                        if (InputController.instance.horizontal.value > 0) {
                            slider.addValue(.1f);
                        } else {
                            slider.addValue(-.1f);
                        }
                    }
                }
            } else {
                RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero);
                // Hovering selects the entry under the pointer, except Continue when no save
                // exists, and a release on it activates it.
                if (hit.collider != null && hit.collider.transform.tag == "MenuButton") {
                    for (int i = 0; i < text.Length; i++) {
                        if (text [i].transform == hit.collider.transform) {
                            if (i != 1 || continueExist) {
                                selectedIndex = i;
                                if (InputController.instance.displayInput.main.onUp) {
                                    selectedMenuItem (i);
                                }
                            }
                        }
                    }
                }

                //Repeat A little slower for joystick
                if (InputController.instance.vertical.held && Time.time > lastTick + tickSpeed) {
                    lastTick = Time.time;
                    if (InputController.instance.vertical.value > 0) {
                        selectedIndex--;
                        if (selectedIndex < 0) {
                            // Up from 0 wraps to the last entry, which is index 4, or 3 once the
                            // pack is owned. Landing on Continue with no save steps once more, so
                            // up from 2 goes to 0.
                            selectedIndex = text.Length - 1 - ((IAPController.hasMapPack()) ? 1 : 0);
                        }
                        //Recursively do it for continue
                        if (selectedIndex == 1 && !continueExist) {
                            selectedIndex--;
                            if (selectedIndex < 0) {
                                selectedIndex = text.Length - 1 - ((IAPController.hasMapPack()) ? 1 : 0);
                            }
                        }
                    } else {
                        selectedIndex++;
                        // Down past the end wraps to 0. Without a save, down from 0 skips Continue
                        // and lands on 2.
                        if (selectedIndex >= text.Length - ((IAPController.hasMapPack()) ? 1 : 0)) {
                            selectedIndex = 0;
                        }
                        //Recursively do it for continue
                        if (selectedIndex == 1 && !continueExist) {
                            selectedIndex++;
                            if (selectedIndex >= text.Length - ((IAPController.hasMapPack()) ? 1 : 0)) {
                                selectedIndex = 0;
                            }
                        }
                    }
                }
                if (InputController.instance.enter.onDown) {
                    selectedMenuItem (selectedIndex);
                }
            }
        }

        for (int i = 0; i < text.Length; i++) {
            if (selectedIndex == i) {
                text [i].GetComponent<TextMesh> ().color = selectedColor;
                arrows [i].enabled = true;
            } else {
                text [i].GetComponent<TextMesh> ().color = unselectedColor;
                arrows [i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Plays a click, then acts on the entry. 0 and 1 act only in the Menu stage, and 1 also needs
    /// continueExist. 2 opens settings with back selected, 3 quits, and 4 prompts for the map pack.
    /// </summary>
    public void selectedMenuItem(int item) {
        SoundController.instance.makeClickSound ();
        Debug.Log ("Selected Item: " + item);
        if (item == 0) {
            if (stage == Stage.Menu) {
                GoogleAnalytics.logScreen("New Game");
                OMOPlayerPrefs.SetInt("Load", 0);
                StartCoroutine (startFadeToCutScene (true));
            }
        } else if (item == 1) {
            if (stage == Stage.Menu && continueExist) {
                GoogleAnalytics.logScreen("Continue Game");
                OMOPlayerPrefs.SetInt("Load", 1);
                StartCoroutine (startFadeToCutScene (false));
            }
        } else if (item == 2) {
            menuObject.gameObject.SetActive(false);
            settingObject.gameObject.SetActive(true);
            settings = true;
            selectedIndex = 0;
        } else if (item == 3) {
            Application.Quit ();
        } else if (item == 4) {
            IAPController.instance.promptForMapPack();
        }
    }

    IEnumerator startFadeToCutScene(bool playAnimation){
        stage = Stage.Fading;
        float fadeStart = Time.time;
        while (Time.time < fadeStart + fadeLengthOut) {
            // Alpha rises from 0 to 1. Example: with fadeLengthOut 1, alpha after 0.25 s is 1 -
            // 0.75/1 = 0.25.
            blackMenuFade.color = new Color (1, 1, 1, 1 - ((fadeStart + fadeLengthOut - Time.time) / fadeLengthOut));
            yield return null;
        }
		if (playAnimation) {
			// At camp -1 only camp 0 passes, and it needs no dialog. With loadMap false, choosing
			// it closes the map, which ends the wait below.
			MapMapController.openMap (-1, false, true, true);

			while (MapMapController.getOpen ()) {
				yield return null;
			}
			// Switches to the cutscene camera, starts the mountains, and fades blackCutSceneFade
			// from opaque to clear over fadeLengthIn.
			menuCamera.enabled = false;
			cutsceneCamera.enabled = true;

			fadeStart = Time.time;
			stage = Stage.CutScene;
			cutSceneTreeSpawner.startMountains ();
			while (Time.time < fadeStart + fadeLengthIn) {
				blackCutSceneFade.color = new Color (1, 1, 1,  ((fadeStart + fadeLengthIn - Time.time) / fadeLengthIn));
				yield return null;
			}
		} else {
			// With no save container, the map opens at the loaded scene's camp. Otherwise it opens
			// at campOn with travel off, so only that camp can be chosen, and it loads.
			if(ObjectSpawner.loadSaveContainer() == null) {
				MapMapController.openMap(true);
			} else {
				MapMapController.openMap(ObjectSpawner.loadSaveContainer().campOn, true, false, true);
			}
		}

    }

    /// <summary>
    /// Loads levelName asynchronously and logs when the load finishes.
    /// </summary>
    IEnumerator loadLevel(string levelName){
        Debug.Log("Starting Load");
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
        Debug.Log("Loading complete");
    }
}
