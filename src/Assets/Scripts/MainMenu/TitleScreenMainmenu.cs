/*
 * Runs the title screen's panels, switching between them by activating GameObjects from UI
 * callbacks. The panels are the main title, new-game character select, the continue list with its
 * play and delete prompts, settings, and a paged how-to. Awake hides every panel, and onShow is
 * the shared return point that restores the title panel and the volume sliders. Under controller
 * input, Update polls the single gamepad so that B acts as back and A pages the tutorial. Focus
 * moves through delayedButtonSelector. Loading a save records its id and camp, fades out, then
 * loads the matching scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TitleScreenMainmenu : MonoBehaviour
{

    /// <summary>
    /// Focus target on return to the title under controller input. Each submenu entry overwrites it
    /// with whatever was selected before leaving.
    /// </summary>
    public GameObject firstSelect;
    EventSystem eventS;

    public GameObject titleMenu;
    public GameObject characterSelect;
    public GameObject continueGameMenu;
    public GameObject playDeletePrompt;
    public GameObject deleteConfirmPrompt;
    /// <summary>
    /// Index into SaveContainer.getSaves() for the save whose prompt is open; used by both delete
    /// and load.
    /// </summary>
    int selectedId;
    /// <summary>
    /// One slot per entry. Slots beyond the number of saves receive a null save.
    /// </summary>
    public ContinueGameFile[] continueGameButtons;
    public GameObject buyGameObject;
    public GameObject exitGameObject;
    public GameObject restorePurchaseGameObject;

    public GameObject settingsMenu;
    public Slider fxVolume;
    public Slider musicVolume;
    public GameObject controlsMenuObject;
    public Sprite[] pcTutorial;
    public Sprite[] mobileTutorial;
    /// <summary>
    /// Page index into the active tutorial array. It starts at -1 so the first onProgressHowTo
    /// shows page 0.
    /// </summary>
    int tutorialProgress;
    public Image ivControl;

    public GameObject settingsBackButton;
    public GameObject controllerBackButton;
    public GameObject continueGameBackButton;
    public GameObject characterGameBackButton;
    public GameObject playContinueGameButton;
    public GameObject yesDeleteContinueGameButton;
    /// <summary>
    /// Counts Update frames with the controls panel open under controller input. A pages only once
    /// this exceeds 1, so A is ignored for the first two frames; the count resets whenever the
    /// panel is closed.
    /// </summary>
    int skipController;

    /// <summary>
    /// Camp of the save being loaded, read by LoadCurrentLevel after the fade completes.
    /// </summary>
    int campId;

    // Use this for initialization
    void Awake()
    {
        // All focus changes go through this EventSystem, so the scene needs one.
        eventS = FindObjectOfType<EventSystem>();
        hideAll();
    }

    private void Update()
    {
        // Hidden on every frame, whatever the platform.
        restorePurchaseGameObject.SetActive(false);

        // Once the map pack is owned, the buy button is hidden; nothing in this class shows it
        // again.
        if (IAPController.hasMapPack())
        {
            buyGameObject.SetActive(false);
        }

        if (InputController.getInput() == InputController.InputType.Controller && GPInputController.getInstance().getSoloGamePad() != null)
        {
            if (skipController > 1 && GPInputController.getInstance().getSoloGamePad().getAButton().down)
            {
                onProgressHowTo();
            }

            if (controlsMenuObject.activeSelf)
            {
                skipController++;
            }
            else
            {
                skipController = 0;
            }

            // Back fires on release of B, from whichever panel is open.
            if (GPInputController.getInstance().getSoloGamePad().getBButton().up)
            {
                onGlobalBackPressed();
            }
        }
    }

    /// <summary>
    /// Only the five panels are hidden; prompts and back buttons keep their state, and nothing is
    /// visible until onShow runs.
    /// </summary>
    void hideAll()
    {
        titleMenu.gameObject.SetActive(false);
        characterSelect.gameObject.SetActive(false);
        continueGameMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuObject.gameObject.SetActive(false);
    }

    //show title screen UI
    public void onShow()
    {
        titleMenu.gameObject.SetActive(true);
        characterSelect.gameObject.SetActive(false);
        continueGameMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuObject.gameObject.SetActive(false);

        controllerBackButton.gameObject.SetActive(false);

        if(InputController.getInput() == InputController.InputType.Controller)
        {
            // Under non-controller input, focus goes to this object so no menu button shows as
            // highlighted.
            StartCoroutine(delayedButtonSelector(firstSelect));
        }
        else
        {
            StartCoroutine(delayedButtonSelector(gameObject));
        }


        // Stored volumes default to 0 when no value has been saved yet.
        fxVolume.value = OMOPlayerPrefs.GetFloat("FXVolume", 0);
        musicVolume.value = OMOPlayerPrefs.GetFloat("MusicVolume", 0);
    }

    public void onNewGameSelected()
    {
        firstSelect = eventS.currentSelectedGameObject;

        StartCoroutine(delayedButtonSelector(this.gameObject));

        titleMenu.gameObject.SetActive(false);
        characterSelect.gameObject.SetActive(true);
        
        if (InputController.getInput() == InputController.InputType.Controller)
        {
            StartCoroutine(delayedButtonSelector(this.gameObject));
            characterGameBackButton.gameObject.SetActive(false);
            controllerBackButton.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(delayedButtonSelector(this.gameObject));
            characterGameBackButton.gameObject.SetActive(true);
        }
    }

    public void onSettingsButton()
    {

        firstSelect = eventS.currentSelectedGameObject;

        settingsMenu.SetActive(true);
        titleMenu.gameObject.SetActive(false);
        if (InputController.getInput() == InputController.InputType.Controller)
        {
            StartCoroutine(delayedButtonSelector(fxVolume.gameObject));
            settingsBackButton.gameObject.SetActive(false);
            controllerBackButton.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(delayedButtonSelector(this.gameObject));
            settingsBackButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Steps back one level. The play/delete prompt returns to the list, rebuilt with cached
    /// screenshots. The delete confirmation returns to the play/delete prompt. Any other state
    /// returns to the title.
    /// </summary>
    public void onGlobalBackPressed()
    {
        if(continueGameMenu.activeSelf)
        {
            if(playDeletePrompt.activeSelf)
            {
                onContinueGameClicked(true);
            }
            else if(deleteConfirmPrompt.activeSelf)
            {
                deleteConfirmPrompt.SetActive(false);
                playDeletePrompt.SetActive(true);
                if (InputController.getInput() == InputController.InputType.Controller)
                {
                    StartCoroutine(delayedButtonSelector(playContinueGameButton));
                }
            }
            else
            {
                onShow();
            }
        }
        else
        {
            onShow();
        }
    }

    public void onDeleteSelected()
    {
        deleteConfirmPrompt.SetActive(true);
        playDeletePrompt.SetActive(false);
        if (InputController.getInput() == InputController.InputType.Controller)
        {
            StartCoroutine(delayedButtonSelector(yesDeleteContinueGameButton));
        }
    }

    public void onContinueGameClicked(bool useScreenShotCache = false)
    {

        // Records focus only when arriving from the title, so reopening the list from a prompt
        // keeps the title button in firstSelect.
        if (titleMenu.activeSelf)
        {
            firstSelect = eventS.currentSelectedGameObject;
        }

        titleMenu.gameObject.SetActive(false);
        continueGameMenu.gameObject.SetActive(true);

        deleteConfirmPrompt.SetActive(false);
        playDeletePrompt.SetActive(false);

        // Slot i shows save i if one exists: with 2 saves and 3 slots, slots 0 and 1 get saves and
        // slot 2 gets null.
        for (int i=0;i< continueGameButtons.Length;i++)
        {
            if(i<SaveContainer.getSaves().Count)
            {
                Debug.Log("Save "+ i +": " + SaveContainer.getSaves()[i].id);
                continueGameButtons[i].setUp(SaveContainer.getSaves()[i], useScreenShotCache);
            }
            else
            {
                continueGameButtons[i].setUp(null, useScreenShotCache);
            }
        }

        if (InputController.getInput() == InputController.InputType.Controller)
        {
            // Focuses the first slot when at least one save exists; otherwise focus goes to this
            // object.
            StartCoroutine(delayedButtonSelector(SaveContainer.getSaves().Count>0? continueGameButtons[0].gameObject : this.gameObject));
            continueGameBackButton.gameObject.SetActive(false);
            controllerBackButton.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(delayedButtonSelector(this.gameObject));
            continueGameBackButton.gameObject.SetActive(true);
        }
    }

    public void onContinueGameSelected(int index)
    {
        // Indices of empty slots are ignored, so no prompt opens.
        if(index<SaveContainer.getSaves().Count)
        {
            selectedId = index;
            Debug.Log("Selected Save " + selectedId + ": " + SaveContainer.getSaves()[selectedId].id);

            playDeletePrompt.SetActive(true);
            
            if (InputController.getInput() == InputController.InputType.Controller)
            {
                // Under controller input, every slot gets makeNotButton before focus moves to the
                // prompt's play button.
                for(int i=0;i<continueGameButtons.Length;i++)
                {
                    continueGameButtons[i].makeNotButton();
                }

                StartCoroutine(delayedButtonSelector(playContinueGameButton));
            }
        }
    }

    public void onDeleteConfirm()
    {
        SaveContainer.getSaves()[selectedId].deleteSelf();
        // The list is rebuilt with cached screenshots and all prompts closed.
        onContinueGameClicked(true);
    }

    public void loadSelected()
    {
        Debug.Log("Load Save: " + selectedId);

        // Sets the "Load" preference to 1 and makes this save current before the scene changes.
        OMOPlayerPrefs.SetInt("Load", 1);

        SaveContainer.setCurrentId(SaveContainer.getSaves()[selectedId].id);

        Debug.Log("Load Save: " + SaveContainer.getSaves()[selectedId].id);
        campId = SaveContainer.getSaves()[selectedId].campOn;

        // LoadCurrentLevel is passed as the fade-out callback; its bool argument is ignored.
        TitleScreenBlackScreenFade.fadeOut(LoadCurrentLevel);

    }

    public void LoadCurrentLevel(bool b)
    {
        StartCoroutine(loadLevel(getCampName(campId)));
    }

    /// <summary>
    /// Maps camp ids to scene names: 2 gives "Alpine", and any id outside 0 to 3 falls back to
    /// "Woodland".
    /// </summary>
    public string getCampName(int id)
    {

        switch (id)
        {
            case 0:
                return "Woodland";

            case 1:
                return "WoodlandLake";

            case 2:
                return "Alpine";

            case 3:
                return "Mountain";

            default:
                return "Woodland";
        }

    }

    IEnumerator loadLevel(string levelName)
    {
        Debug.Log("Starting Load");

        AsyncOperation async = Application.LoadLevelAsync(levelName);
        // Yielding the AsyncOperation resumes the coroutine once the scene load finishes.
        yield return async;

        Debug.Log("Loading complete");
    }

    //exit
    public void onExitGame()
    {
        Application.Quit();
    }


    public void onFxSliderChanged()
    {

        // The slider callbacks persist each change immediately, which onShow reads back.
        OMOPlayerPrefs.SetFloat("FXVolume", fxVolume.value);
    }

    public void onMusicSliderChanged()
    {
        OMOPlayerPrefs.SetFloat("MusicVolume", musicVolume.value);
    }

    public void onRestorePurchase()
    {
        IAPController.instance.restoreIOS();
    }
    public void onPurchaseGame()
    {
        IAPController.instance.promptForMapPack();

    }
    //helper method that delays selection a frame to fix unity' input system shortcomings
    IEnumerator delayedButtonSelector(GameObject go)
    {
        // Selecting this object first means the target is freshly selected on the next frame, even
        // if it was already selected.
        eventS.SetSelectedGameObject(gameObject);
        yield return null;
        eventS.SetSelectedGameObject(go);

    }

    public void onHowToPlay()
    {
        GoogleAnalytics.logScreen("How To Title Screen");
        firstSelect = eventS.currentSelectedGameObject;

        controlsMenuObject.gameObject.SetActive(true);
        titleMenu.gameObject.SetActive(false);

        // Calling onProgressHowTo right away raises this to 0 and shows the first page.
        tutorialProgress = -1;

        onProgressHowTo();
    }

    public void onProgressHowTo()
    {
        tutorialProgress++;
        // The page set is chosen again on each call: Touch input gets the mobile pages, and any
        // other input gets the PC pages. Going past the last page closes the panel and returns to
        // the title.
        Sprite[] tutorial = InputController.getInput() == InputController.InputType.Touch ? mobileTutorial : pcTutorial;
        if (tutorialProgress < tutorial.Length)
        {
            ivControl.sprite = tutorial[tutorialProgress];
        }
        else
        {
            controlsMenuObject.gameObject.SetActive(false);
            onShow();
        }
    }
}
