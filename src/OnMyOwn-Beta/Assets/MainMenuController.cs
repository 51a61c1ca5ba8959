/*
 * Drives the in-game pause menus as one state machine: a main menu, a cabin menu, settings, a
 * tutorial of control screens and a three-level journal. Each screen has its own open flag, and
 * isMenuOpen ORs them together. Each frame, Update reads the menu, start and back buttons and
 * either opens the main menu, closes everything, steps the journal back one level, or reopens
 * whichever menu launched the map. UI button callbacks such as selectedMenuItem, selectedCabinItem
 * and the journal handlers move between screens. closeAllMenu resets every flag and canvas, while
 * the other open methods clear the flag of the screen they replace and, for controller input, set
 * the EventSystem selection so a button is highlighted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The static instance is assigned in Start, so other code can reach this controller through it
/// only after that Start has run.
/// </summary>
public class MainMenuController : MonoBehaviour {

    // Title MENU ITEMS

    public GameObject mainMenuCanvas;
    public GameObject cabinMenuCanvas;

    /// <summary>
    /// True only while the main pause menu itself is shown. When this is false but isMenuOpen is
    /// true, Update treats the state as a sub-screen to step back from.
    /// </summary>
    public bool menuOpen = false;
    public int index = 0;
    public Color unselectedColor;
    public Color selectedColor;

	public HUDController hudController;

	public bool settingOpen = false;

    //Tutorial

    public Transform controlsObject;
    public bool controlsOpen = false;
	/// <summary>
	/// Index of the tutorial screen being shown. Update advances it and closes the tutorial once it
	/// reaches controlScreensTouch.Length.
	/// </summary>
	public int controlScreen = 0;

    /// <summary>
    /// Both tutorial arrays are indexed by controlScreen, but the end test uses only the touch
    /// array's length, so the mouse array needs at least as many entries.
    /// </summary>
    public Sprite[] controlScreensTouch;
	public Sprite[] controlScreensMouse;

	public SpriteRenderer controlRenderer;

	public static MainMenuController instance;

    public bool cabinMenuOpen = false;
    public Transform journalMenuObject;

    public bool journalOpen = false;
    /// <summary>
    /// Main is the category list, Select the item list for one category and Details one item's
    /// page. Back steps from Details to Select to Main, then out to the main menu.
    /// </summary>
    public enum JournalPhase { Main, Select, Details }

    public Transform journalMainMenuObject;
    public Transform journalItemsMenuObject;
    public Transform journalDetailObject;

    public JournalItem[] journalItems;
    public MenuItemListController menuJournalItem;

    public Text tvJournalTitle;
    public Text tvJournalLatin;
    public Text tvJournalDescription;
    public Image ivJournalImage;
    public Transform journalBiomesPanel;
    public Image[] biomeImages;
    /// <summary>
    /// openDetails indexes this array by the integer value of a JournalItem category, so its
    /// entries must follow that enum's order.
    /// </summary>
    public Sprite[] biomeSprites;

    public JournalPhase journalPhase = JournalPhase.Main;

    public Sprite[] menuButtonSprites;
    public ButtonHeldSprite menuButtonHeld;

    public Sprite journalPlusSprite;
    public Sprite journalEqualSprite;

    private float lastJournalTick;
    public float tickSpeed = 0.4f;

    public Slider fxVolume;
    public Slider musicVolume;

    private EventSystem eventS;

    private bool firstUp = false;

    /// <summary>
    /// Records which menu opened the map: true for the main menu, false for the cabin menu. Closing
    /// the map with the menu button returns to that same menu.
    /// </summary>
    private bool lastMapOpenMenu = false;

    public GameObject cabinFirstSelect;

    public GameObject settingCanvasObject;

    public GameObject btNextJournal;
    public GameObject btPreviousJournal;

    public GameObject journalButtonObject;
    public GameObject cabinSleepEarly;
    public GameObject woodlandButtonObject;

    public GameObject mainMenuBackButton;
    public GameObject settingsBackButton;
    public GameObject journalBackButton;
    public GameObject cabinBackButton;

    public AutoScrollOnHighlighted journalAutoScrollOn;

    private float lastTick = -10f;
    /// <summary>
    /// Starting at -10 makes Time.time - lastHorTick exceed 0.5 on the first stick push, so the
    /// first push pages at once.
    /// </summary>
    private float lastHorTick = -10f;

    // Use this for initialization
    void Start () {
        eventS = FindObjectOfType<EventSystem>();
        instance = this;
        // Hides every menu canvas at startup, sets Time.timeScale to 1 and starts the deferred
        // stopPerformingAction call.
        closeAllMenu();
        foreach (JournalItem i in journalItems) {
        }
	}
	
	// Update is called once per frame
	void Update () {

        // menuButtonSprites
        // 0 - not holding - CLOSED
        // 1 - holding - CLOSED
        // 2 - notholding - OPEN
        // 3 - holding - OPEN
        
        if (!isMenuOpen() && !MapMapController.getOpen()) {
            // Sprites 0 and 1 are the closed-state pair, used only when neither a menu nor the map
            // is open.
            menuButtonHeld.unHeldSprite = menuButtonSprites[0];
            menuButtonHeld.heldSprite = menuButtonSprites[1];
        } else {
            menuButtonHeld.unHeldSprite = menuButtonSprites[2];
            menuButtonHeld.heldSprite = menuButtonSprites[3];
        }

        
        // Acts on release of the menu or start button. Back counts only while a menu is open, so
        // back presses during play are not handled here.
        if (InputController.instance.getButton("MainMenu").onUp || InputController.instance.startButton.onUp || (isMenuOpen() && InputController.instance.backButton.onUp)) {
            if (isMenuOpen()) {
                Debug.Log("Menu Open");
                // Here menuOpen false means a sub-screen is showing, so the press steps back one
                // level instead of closing everything.
                if (!menuOpen) {
                    //Back from journal screen
                    if (journalOpen && journalPhase == JournalPhase.Select) {
                        journalPhase = JournalPhase.Main;
                        journalMainMenuObject.gameObject.SetActive(true);
                        journalItemsMenuObject.gameObject.SetActive(false);
                        journalDetailObject.gameObject.SetActive(false);
                        // Selecting this object first makes the next call a real change even if
                        // the target was already selected, because the EventSystem ignores
                        // reselecting the current object.
                        FindObjectOfType<EventSystem>().SetSelectedGameObject(gameObject);
                        if (InputController.getInput() == InputController.InputType.Controller) {
                            FindObjectOfType<EventSystem>().SetSelectedGameObject(cabinFirstSelect.gameObject);
                        } else {
                            FindObjectOfType<EventSystem>().SetSelectedGameObject(gameObject);
                        }
                        // Back from journal detail
                    } else if (journalOpen && journalPhase == JournalPhase.Details) {
                        journalPhase = JournalPhase.Select;
                        journalMainMenuObject.gameObject.SetActive(false);
                        journalItemsMenuObject.gameObject.SetActive(true);
                        journalDetailObject.gameObject.SetActive(false);
                        FindObjectOfType<EventSystem>().SetSelectedGameObject(gameObject);
                        if (InputController.getInput() == InputController.InputType.Controller) {
                            FindObjectOfType<EventSystem>().SetSelectedGameObject(menuJournalItem.getFirstObject());
                        } else {
                            FindObjectOfType<EventSystem>().SetSelectedGameObject(gameObject);
                        }
                        // Back from journal menu
                    } else if (journalOpen && journalPhase == JournalPhase.Main) {
                        // From the journal's top level, closeAllMenu hides the journal and
                        // openMenu then reopens the pause menu.
                        journalPhase = JournalPhase.Main;
                        closeAllMenu();
                        openMenu();
                    } else if (cabinMenuOpen) {
                        closeAllMenu();
                    } else {
                        closeAllMenu();
                        openMenu();
                    }
                } else {
                    // With the main menu open, the press resumes play.
                    closeAllMenu();
                }
            } else {
                // Map Controller
                if (MapMapController.getOpen()) {
                    MapMapController.closeMe();
                    if (lastMapOpenMenu) {
                        openMenu();
                    } else {
                        Debug.Log("Cabin");
                        openCabinMenu();
                    }
                } else {
                    openMenu();
                }
            }
        }

        // On a journal details page, a d-pad press or a stick push past 0.8 pages under controller
        // input, and A/D or the arrow keys page under Touch input.
        if (journalOpen && journalPhase == JournalPhase.Details) {
            if (InputController.getInput() == InputController.InputType.Controller) {
                if (GPInputController.getInstance().getSoloGamePad().getDpadRightButton().down) {
                    onJournalRight();
                }
                if (GPInputController.getInstance().getSoloGamePad().getDpadLeftButton().down) {
                    onJournalLeft();
                }

                // While the stick is held, it pages at most once per 0.5 s. Held right from t=3.0,
                // it pages at 3.0, then on the first frame after 3.5, and so on.
                if (GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value > 0.8f && Time.time - lastHorTick > 0.5f) {
                    onJournalRight();
                    lastHorTick = Time.time;
                }
                if (GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value < -0.8f && Time.time - lastHorTick > 0.5f) {
                    onJournalLeft();
                    lastHorTick = Time.time;
                }
                // Bringing the stick back inside ±0.4 resets lastHorTick, so the next push pages
                // immediately instead of waiting out the 0.5 s.
                if (GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value < 0.4f && GPInputController.getInstance().getSoloGamePad().getLeftAnalog().xAxis.value > -0.4f) {
                    lastHorTick = 0;
                }
            } else if (InputController.getInput() == InputController.InputType.Touch) {
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                    onJournalRight();
                }
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                    onJournalLeft();
                }


            }
        }


        // Each release of the display main button or enter advances one screen. With three screens
        // starting at 0, presses show screens 1 and 2, and the third press reaches 3, which closes
        // the tutorial and reopens the main menu.
        if (controlsOpen) {
            if(InputController.instance.displayInput.main.onUp || InputController.instance.enter.onUp) {
                SoundController.instance.makeClickSound();
                controlScreen++;
                if(controlScreen < controlScreensTouch.Length) {
					if (InputController.getInput() == InputController.InputType.Touch) {
						controlRenderer.sprite = controlScreensTouch[controlScreen];
					} else {
						controlRenderer.sprite = controlScreensMouse[controlScreen];
					}
                } else {
                    controlsOpen = false;
                    menuOpen = true;
                    controlsObject.gameObject.SetActive(false);
                    openMenu();


                }

            }
        }

        // Cabin title
        if(cabinMenuOpen) {
            
        }
	}

    /// <summary>
    /// Handles a main-menu button by index and is ignored while the map is open. 0 saves and
    /// resumes, 1 opens the journal, 2 saves and opens the map (passing whether the season is
    /// Summer), 3 saves and loads the MainMenu scene, 4 replays the tutorial, 5 opens settings and
    /// 6 saves and quits. Any other index only plays the click.
    /// </summary>
    public void selectedMenuItem(int selected) {
        if (MapMapController.getOpen()) {
            return;
        }

        SoundController.instance.makeClickSound();
        switch(selected) {
            case 0:
                DayController.instance.saveGame();
                closeAllMenu();
                break;
            case 2:
                Time.timeScale = 1;
                // Marks the main menu as the map's origin, so closing the map returns here.
                lastMapOpenMenu = true;
                closeAllMenu();
                DayController.instance.saveGame();
                MapMapController.openMap(DayController.instance.season == SeasonObject.Season.Summer);
                break;
            case 4:
                GoogleAnalytics.logScreen("How To In Game");
                openTutorial(true);
                break;
            case 3:
                SoundController.instance.forceStopBearMusic();
                closeAllMenu();
                DayController.instance.saveGame();
                // loadLevel saves once more before starting the asynchronous load.
                StartCoroutine(loadLevel("MainMenu"));
                break;
            case 1:
                openJournal();
                break;
            case 5:
                openSettings();
                break;
            case 6:
                closeAllMenu();
                DayController.instance.saveGame();
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Returns to play from any screen: clears every open flag, hides all canvases including the
    /// tutorial, resets the journal to Main and sets Time.timeScale to 1. It does not go through
    /// closeCabinMenu, so instead of an immediate stopPerformingAction(false), timeStop calls
    /// stopPerformingAction(true) one frame later.
    /// </summary>
    public void closeAllMenu() {
        menuOpen = false;
        settingOpen = false;
        journalOpen = false;
        cabinMenuOpen = false;
        settingCanvasObject.gameObject.SetActive(false);
        mainMenuCanvas.gameObject.SetActive(false);
        cabinMenuCanvas.gameObject.SetActive(false);
        journalMenuObject.gameObject.SetActive(false);
        journalPhase = JournalPhase.Main;
        controlsOpen = false;
        controlsObject.gameObject.SetActive(false);
        Time.timeScale = 1;
        StartCoroutine(timeStop());
    }

    /// <summary>
    /// yield null resumes after the next frame's Update, so the HUD is told to stop its action one
    /// frame after the menus close.
    /// </summary>
    private IEnumerator timeStop() {
        yield return null;
        hudController.stopPerformingAction(true);
    }

    /// <summary>
    /// Closes the inventory and shows the main menu. Controller input selects the journal button
    /// and shows the on-screen back button; other input types get no highlighted button and no back
    /// button. The closing closeCabinMenu call means opening this from the cabin replaces the cabin
    /// canvas.
    /// </summary>
    public void openMenu() {
        hudController.closeInventory();
        menuOpen = true;
        mainMenuCanvas.gameObject.SetActive(true);
        index = 0;
        if (InputController.getInput() == InputController.InputType.Controller) {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(journalButtonObject.gameObject);
            mainMenuBackButton.SetActive(true);
        } else {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(gameObject);
            mainMenuBackButton.SetActive(false);
        }

        closeCabinMenu();
        
    }

    /// <summary>
    /// Update uses this to pick the menu button sprites and to decide whether back is handled.
    /// </summary>
    public bool isMenuOpen() {
        return menuOpen || settingOpen || controlsOpen || cabinMenuOpen || journalOpen;
    }

    /// <summary>
    /// Replaces the main menu with settings and loads both sliders from stored prefs, which default
    /// to 0 when a key is missing.
    /// </summary>
    public void openSettings() {
        settingOpen = true;
        menuOpen = false;
        mainMenuCanvas.gameObject.SetActive(false);
        settingCanvasObject.gameObject.SetActive(true);
        index = 0;
        firstUp = false;
        if (InputController.getInput() == InputController.InputType.Controller) {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(fxVolume.gameObject);
            settingsBackButton.SetActive(true);
        } else {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(gameObject);
            settingsBackButton.SetActive(false);
        }
        fxVolume.value = OMOPlayerPrefs.GetFloat("FXVolume", 0);
        musicVolume.value = OMOPlayerPrefs.GetFloat("MusicVolume", 0);

    }

    /// <summary>
    /// Opens the journal at its category list, selecting the woodland button for controller input.
    /// </summary>
    public void openJournal() {
        journalOpen = true;
        menuOpen = false;
        mainMenuCanvas.gameObject.SetActive(false);
        journalMenuObject.gameObject.SetActive(true);
        journalPhase = JournalPhase.Main;
        journalMainMenuObject.gameObject.SetActive(true);
        journalItemsMenuObject.gameObject.SetActive(false);
        journalDetailObject.gameObject.SetActive(false);
        if (InputController.getInput() == InputController.InputType.Controller) {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(woodlandButtonObject);
            journalBackButton.SetActive(true);
        } else {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(gameObject);
            journalBackButton.SetActive(false);
        }

    }

    /// <summary>
    /// Shows the first control screen for the current input type. With onClick the counter starts
    /// at -1 while sprite index 0 is shown, so the first advance in Update sets it to 0 and shows
    /// index 0 again. Without onClick the first advance shows index 1.
    /// </summary>
    public void openTutorial(bool onClick) {
         

        controlsOpen = true;
        menuOpen = false;
        mainMenuCanvas.gameObject.SetActive(false);
        controlsObject.gameObject.SetActive(true);
        controlScreen = onClick ? -1 : 0;
		if (InputController.getInput() == InputController.InputType.Touch) {
			controlRenderer.sprite = controlScreensTouch[controlScreen + (onClick ? 1 : 0)];
		} else {
			controlRenderer.sprite = controlScreensMouse[controlScreen + (onClick ? 1 : 0)];
		}
    }


    /// <summary>
    /// Hides only the cabin canvas and calls stopPerformingAction(false) at once, unlike the
    /// deferred true call in closeAllMenu.
    /// </summary>
    public void closeCabinMenu() {
        cabinMenuOpen = false;
        cabinMenuCanvas.gameObject.SetActive(false);
		hudController.stopPerformingAction(false);
    }
    /// <summary>
    /// Shows the cabin menu, selecting the sleep-early button for controller input. The other open
    /// flags are left unchanged.
    /// </summary>
    public void openCabinMenu() {
		hudController.closeInventory();
		cabinMenuOpen = true;
        cabinMenuCanvas.gameObject.SetActive(true);
        index = 0;
        if (InputController.getInput() == InputController.InputType.Controller) {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(cabinSleepEarly);
            cabinBackButton.SetActive(true);
        } else {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(gameObject);
            cabinBackButton.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while the map is open. Case 2 clears lastMapOpenMenu, so closing the map reopens the
    /// cabin menu rather than the main one.
    /// </summary>
    public void selectedCabinItem(int selected) {
        if (MapMapController.getOpen()) {
            return;
        }

        SoundController.instance.makeClickSound();
        // 0 = Close
        // 1 = Kip
        // 2 = Map
        // 3 = Save

        switch (selected) {
            case 0:
                
                closeCabinMenu();
                break;
            case 1:
                closeCabinMenu();
                DayController.instance.goToBedEarly();
                break;
            case 2:
                DayController.instance.saveGame();
                closeAllMenu();
                lastMapOpenMenu = false;
                MapMapController.openMap(DayController.instance.season == SeasonObject.Season.Summer);
                break;
            case 3:
                DayController.instance.saveGame();
                closeCabinMenu();
                break;
        }
    }

    /// <summary>
    /// Saves, starts an asynchronous scene load, and resumes once the load finishes, since yielding
    /// an AsyncOperation waits for it to complete.
    /// </summary>
    private IEnumerator loadLevel(string levelName) {
        DayController.instance.saveGame();
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
        Debug.Log("Loading complete");
    }


    // Journal Methods
    public void onWoodlandClicked() {
        // Category button handlers: each forwards its category to openItems.
        openItems(JournalItem.Catergories.Woodland);
    }
    public void onWoodlandLakeClicked() {
        openItems(JournalItem.Catergories.WoodlandLake);
    }
    public void onItemsClicked() {
        openItems(JournalItem.Catergories.Item);
    }

    public void onAlpineClicked() {
        openItems(JournalItem.Catergories.AlpineTundra);
    }
    public void onMountainClicked() {
        openItems(JournalItem.Catergories.Mountain);
    }
    public void onAllClicked() {
        openItems(JournalItem.Catergories.All);
    }

    /// <summary>
    /// Rebuilds sortedDisplayingJournalItems from journalItems, keeping array order and only the
    /// items whose isIn accepts cat. It then hands the list to menuJournalItem and moves to Select.
    /// The paging methods read this list, so an openItems call must come before details are paged.
    /// </summary>
    public void openItems(JournalItem.Catergories cat = JournalItem.Catergories.All) {
        SoundController.instance.makeClickSound();

        // Open item
        sortedDisplayingJournalItems = new List<JournalItem>();
        foreach (JournalItem j in journalItems) {
            if (j.isIn(cat)) {
                sortedDisplayingJournalItems.Add(j);
            }
        }


        journalMainMenuObject.gameObject.SetActive(false);
        journalItemsMenuObject.gameObject.SetActive(true);
        journalDetailObject.gameObject.SetActive(false);
        // setList returns the first row's object, which is selected for controller input.
        // Auto-scroll to the highlighted row is enabled only for controller input.
        GameObject firstObject = menuJournalItem.setList(sortedDisplayingJournalItems.ToArray());
        journalPhase = JournalPhase.Select;
        if (InputController.getInput() == InputController.InputType.Controller) {
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(firstObject);
            journalAutoScrollOn.enabled = true;
        } else {
            journalAutoScrollOn.enabled = false;
            eventS.SetSelectedGameObject(gameObject);
            eventS.SetSelectedGameObject(gameObject);
        }

    }



    /// <summary>
    /// Fills the details page from the item and records it in displayingJournalItem so the paging
    /// methods know where they are.
    /// </summary>
    public void openDetails(JournalItem item) {
        SoundController.instance.makeClickSound();
        journalPhase = JournalPhase.Details;
        displayingJournalItem = item;
        journalMainMenuObject.gameObject.SetActive(false);
        journalItemsMenuObject.gameObject.SetActive(false);
        journalDetailObject.gameObject.SetActive(true);
        tvJournalTitle.text = item.name;
        tvJournalLatin.text = item.latinName;
        tvJournalDescription.text = item.description;
        ivJournalImage.sprite = item.largeImage;

        // Fills one biome icon per category of the item, in slot order, and hides any spare slots.
        // For example, an item with two categories and three slots shows slots 0 and 1 and hides
        // slot 2.
        for (int i = 0; i < biomeImages.Length; i++) {
            if (item.cats.Length > i) {
                biomeImages[i].sprite = biomeSprites[(int)item.cats[i]];
                biomeImages[i].enabled = true;
            } else {
                biomeImages[i].enabled = false;
            }
        }

    }

    /// <summary>
    /// Linear search returning the menu icon of the first journal entry for this inventory item, or
    /// null if none matches.
    /// </summary>
    public Sprite getItemSprite(InventoryItem.Item item) {
        foreach (JournalItem j in journalItems) {
            if (j.item == item) {
                return j.menuIcon;
            }
        }
        return null;
    }

    private JournalItem displayingJournalItem;
    private List<JournalItem> sortedDisplayingJournalItems;

    /// <summary>
    /// Stores the slider value every time it changes.
    /// </summary>
    public void onFxSliderChanged() {
        OMOPlayerPrefs.SetFloat("FXVolume", fxVolume.value);
    }

    public void onMusicSliderChanged() {
        OMOPlayerPrefs.SetFloat("MusicVolume", musicVolume.value);
    }

    /// <summary>
    /// Finds the displayed item in the filtered list by name, taking the first entry with that
    /// name, then steps forward with wrap-around, skipping items whose hasFound is false. For
    /// example, with 4 items and item 3 showing, the search wraps to 0; if item 0 is not found,
    /// item 1 is shown. If the current item is found and is the only found one, the search comes
    /// back to it.
    /// </summary>
    public void onJournalRight() {
        Debug.Log(journalPhase);
        if (journalPhase == JournalPhase.Details) {
            // Find this item
            for (int i = 0; i < sortedDisplayingJournalItems.Count; i++) {
                if (sortedDisplayingJournalItems[i].name.Equals(displayingJournalItem.name)) {
                    int next = i + 1;
                    if(next >= sortedDisplayingJournalItems.Count) {
                        next = 0;
                    }
                    while (!sortedDisplayingJournalItems[next].hasFound()) {
                        next++;
                        if (next >= sortedDisplayingJournalItems.Count) {
                            next = 0;
                        }
                    }
                    openDetails(sortedDisplayingJournalItems[next]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Steps backward the same way, wrapping from index 0 to the last item. For example, with item
    /// 0 of 4 showing, the search starts at 3.
    /// </summary>
    public void onJournalLeft() {
        if (journalPhase == JournalPhase.Details) {
            // Find this item
            for (int i = 0; i < sortedDisplayingJournalItems.Count; i++) {
                if (sortedDisplayingJournalItems[i].name.Equals(displayingJournalItem.name)) {
                    int next = i - 1;
                    if (next < 0) {
                        next = sortedDisplayingJournalItems.Count - 1;
                    }
                    while (!sortedDisplayingJournalItems[next].hasFound()) {
                        next--;
                        if (next < 0) {
                            next = sortedDisplayingJournalItems.Count - 1;
                        }
                    }
                    openDetails(sortedDisplayingJournalItems[next]);
                    break;
                }
            }
        }
    }
}
