/*
 * Shows a travel map through one static instance set in Start, so the static openMap, getOpen,
 * getCurrentCampId and closeMe calls reach the controller that started last. openMap marks the
 * current camp with the compass sprite and selects it. The first click on a camp shows its
 * options, and a second click on the same camp calls tryToGoToCamp. A move to a neighbouring camp
 * raises a warning dialog first. loadLevel waits for confirmTravel, spends food and energy on the
 * trek, animates the dotted line, then loads the camp's scene asynchronously; if the trip is
 * declined, the map reopens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MapMapController : MonoBehaviour {

    public Transform menus;

    /// <summary>
    /// The camp the player is at, 0 to 3 as in getCurrentCampId, or whatever camp was passed to
    /// openMap, including -1.
    /// </summary>
    public int currentCamp;
    private static MapMapController instance;

    public Image[] campDots;
    public Sprite dotSprite, compassSprite;

    private bool open;
    /// <summary>
    /// Both arrays are indexed by camp number. closeMenu and loadLevel loop up to options.Length
    /// over both, so goToCamp needs at least as many entries as options.
    /// </summary>
    public Transform[] options, goToCamp;

    /// <summary>
    /// dottedLines[i] and trekTake[i] describe the leg between camp i and camp i+1, looked up by
    /// the lower camp of the two.
    /// </summary>
    public CreateDottedLine[] dottedLines;
    public Transform warningDialog;
    /// <summary>
    /// When loadMap is false, a confirmed choice closes the map without a trek or a scene load.
    /// When canTravel is false, only the current camp can be chosen.
    /// </summary>
    private bool loadMap = true;
    private bool canTravel = true;
    /// <summary>
    /// waitingForResponse blocks camp clicks while the warning dialog is up. confirmed carries the
    /// player's answer into loadLevel.
    /// </summary>
    private bool waitingForResponse, confirmed;
    public float[] trekTake;
    public GameObject canvas;
    public Image mapImage;
    public Sprite summerImage, winterImage;
    public GameObject yesDialogButton;

    
    /// <summary>
    /// The camp whose options are showing. Reset to -1 on open so the first click on any camp only
    /// selects it.
    /// </summary>
    private int selectedCampIndex;

    // Use this for initialization
    void Start () {
        instance = this;
        closeMenu ();
    }

    /// <summary>
    /// Returns false when no controller has started yet.
    /// </summary>
    public static bool getOpen()
    {
        if (instance == null)
        {
            return false;
        }
        return instance.open;
    }

    /// <summary>
    /// Camp -2 takes the camp from the loaded scene. Travel and scene loading are both allowed.
    /// </summary>
    public static void openMap(bool summer)
    {
        openMap(-2, true, true, summer);
    }

    /// <summary>
    /// While open, the map follows the main camera but keeps its own z, and the gamepad B button
    /// closes it.
    /// </summary>
    void Update()
    {
        if (open)
        {
            Camera c = Camera.main;
            if (c != null)
            {
                Vector3 newPos = c.transform.position;
                newPos.z = transform.position.z;
                transform.position = newPos;
            }
            if (InputController.getInput() == InputController.InputType.Controller)
            {
                GPInputGamePad gpd = GPInputController.getInstance().getSoloGamePad();
                if (gpd.getBButton().down)
                {
                    closeMe();
                }
            }
        }
    }


    public static void openMap(int camp, bool loadMap, bool canTravel, bool summer)
    {
        if(instance != null)
        {
            instance.canvas.SetActive(true);
            instance.open = true;
            instance.loadMap = loadMap;
            instance.canTravel = canTravel;
            // Example: opening from the Alpine scene with camp -2 gives currentCamp 2, so dot 2
            // gets the compass sprite.
            if(camp == -2)
            {
                instance.currentCamp = getCurrentCampId();
            }
            else
            {
                instance.currentCamp = camp;
            }
            for(int i = 0; i < instance.campDots.Length; i ++)
            {
                instance.campDots[i].sprite = (i == instance.currentCamp)?instance.compassSprite:instance.dotSprite;
            }
            instance.menus.gameObject.SetActive(true);
            instance.selectedCampIndex = -1;
            // Camp -1 is replaced by 0, since the arrays cannot take -1. selectedCampIndex was
            // just reset, so this call only selects and never starts travel.
            instance.onOpenCamp(instance.currentCamp == -1?0:instance.currentCamp);
            instance.warningDialog.gameObject.SetActive(false);
            // With a controller, focus goes to the current camp's dot. Otherwise it goes to this
            // object.
            if (InputController.getInput() == InputController.InputType.Controller)
            {
                instance.StartCoroutine(instance.delayedButtonSelector(instance.campDots[instance.currentCamp == -1 ? 0 : instance.currentCamp].gameObject));
            }
            else
            {
                instance.StartCoroutine(instance.delayedButtonSelector(instance.gameObject));
            }
            instance.mapImage.sprite = (summer) ? instance.summerImage : instance.winterImage;
        }
    }

    /// <summary>
    /// Selects this object first, and the target one frame later.
    /// </summary>
    private IEnumerator delayedButtonSelector(GameObject go)
    {
        FindObjectOfType<EventSystem>().SetSelectedGameObject(this.gameObject);
        yield return null;
        FindObjectOfType<EventSystem>().SetSelectedGameObject(go);
    }

    public static void closeMe()
    {
        instance.closeMenu();
    }

    /// <summary>
    /// Hides the canvas, menus, every option and go-to panel, and the warning dialog, and clears
    /// the pending dialog wait.
    /// </summary>
    public void closeMenu()
    {
        waitingForResponse = false;
        canvas.SetActive(false);
        open = false;
        for(int i = 0; i < options.Length; i ++)
        {
            options[i].gameObject.SetActive(false);
            goToCamp[i].gameObject.SetActive(false);
        }
        menus.gameObject.SetActive(false);
        instance.warningDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored while the dialog waits. The first click on a camp shows only its option panel, and a
    /// repeat click on the same camp tries to travel there.
    /// </summary>
    public void onOpenCamp(int camp){
        if (waitingForResponse)
        {
            return;
        }
        if (selectedCampIndex == camp)
        {
            tryToGoToCamp(camp);
        }
        else
        {
            selectedCampIndex = camp;
            for (int i = 0; i < options.Length; i ++)
            {
                options[i].gameObject.SetActive(i == camp);
                goToCamp[i].gameObject.SetActive(false);
                // The go-to button appears only for camps up to one past the loaded scene's camp,
                // and only for the current camp or, with canTravel, a neighbour. Example: at camp
                // 1, camp 2 gets the button and camp 3 does not.
                if (i == camp && (getCurrentCampId() + 1) >= i)
                {
                    goToCamp[i].gameObject.SetActive((Mathf.Abs(camp - currentCamp) == 0 || (canTravel && Mathf.Abs(camp - currentCamp) == 1)));
                }
            }
        }
    }

    /// <summary>
    /// Camps above 0 need the map pack; without it, a purchase prompt opens and nothing else
    /// happens. Camp numbers outside 0 to 3 map to the Woodland scene.
    /// </summary>
    public void tryToGoToCamp(int camp){
        if (waitingForResponse)
        {
            return;
        }
        if (camp > 0 && !IAPController.hasMapPack())
        {
            IAPController.instance.promptForMapPack();
            return;
        }
        Debug.Log("Try To Go To: " + camp + "," + currentCamp);
        string levelName = "Woodland";
        switch (camp)
        {
            case 0:
                levelName = "Woodland";
                break;
            case 1:
                levelName = "WoodlandLake";
                break;
            case 2:
                levelName = "Alpine";
                break;
            case 3:
                levelName = "Mountain";
                break;
            default:
                levelName = "Woodland";
                break;
        }

        // Only the current camp, or with canTravel a camp one step away, passes this check. Any
        // other camp does nothing.
        if (Mathf.Abs(camp - currentCamp) == 0 || (canTravel && Mathf.Abs(camp - currentCamp) == 1))
        {
            // A move between two known camps needs confirmation. Reopening the current camp, or
            // leaving camp -1, is confirmed at once. loadLevel starts in both cases and waits on
            // the flag.
            if (canTravel && Mathf.Abs(camp - currentCamp) == 1 && currentCamp != -1)
            {
                warningDialog.gameObject.SetActive(true);
                waitingForResponse = true;
                confirmed = false;
                if (InputController.getInput() == InputController.InputType.Controller)
                {
                    StartCoroutine(delayedButtonSelector(yesDialogButton));
                }
                else
                {
                    StartCoroutine(delayedButtonSelector(gameObject));
                }
            }
            else
            {
                waitingForResponse = false;
                confirmed = true;
            }
            StartCoroutine(loadLevel(levelName, currentCamp, camp));
        }
    }

    /// <summary>
    /// Called by the dialog buttons. After a no, focus returns to the chosen camp's dot with a
    /// controller, and loadLevel sees confirmed false and reopens the map.
    /// </summary>
    public void confirmTravel(bool confirm)
    {
        confirmed = confirm;
        waitingForResponse = false;
        warningDialog.gameObject.SetActive(false);
        if (!confirm)
        {
            if (InputController.getInput() == InputController.InputType.Controller)
            {
                StartCoroutine(instance.delayedButtonSelector(campDots[selectedCampIndex].gameObject));
            }
            else
            {
                StartCoroutine(instance.delayedButtonSelector(gameObject));
            }
        }
    }

    /// <summary>
    /// Hides the camp panels, then waits until the dialog is answered. A trek runs only for a
    /// confirmed move between two different known camps, when loadMap is set and the target scene
    /// is not already loaded.
    /// </summary>
    private IEnumerator loadLevel(string levelName, int from, int to){
        for (int i = 0; i < options.Length; i ++)
        {
            options[i].gameObject.SetActive(false);
            goToCamp[i].gameObject.SetActive(false);
        }
        while (waitingForResponse)
        {
            yield return null;
        }
        if (confirmed)
        {
            if (loadMap && !Application.loadedLevelName.Equals(levelName))
            {
                if(from != to && from != -1)
                {
                    Debug.Log(from + "," + to);
                    int dotIndex = 0;
                    // forward is true when heading to a lower camp. Example: from 2 to 1, lower is
                    // 1 and forward is true.
                    bool forward = (to <= from);
                    int lower = (to > from) ? from : to;
                    float trekTotal = trekTake[lower];
                    float youHaveTotal = DayController.instance.fatigue.getValue() + DayController.instance.hunger.getValue();
                    Debug.Log("You Need: " + trekTotal);
                    float totalFoodEaten = 0;
                    float consumedFood;
                    // Food items are eaten one at a time until their total covers the trek cost,
                    // or until consumeFoodItem returns 0.
                    do {
                        consumedFood = HUDController.instance.consumeFoodItem();
                        totalFoodEaten += consumedFood;
                        Debug.Log("You Consumed Item: " + consumedFood);
                        Debug.Log("You Consumed: " + totalFoodEaten);
                    }while (totalFoodEaten < trekTotal && consumedFood != 0);
                    Debug.Log("You A Total Of Consumed: " + totalFoodEaten);
                    float amountOfWay = 1;
                    // When food falls short, the gap comes out of fatigue plus hunger. Example:
                    // trek 10, ate 4, have 9: the gap of 6 is below 9, so 3 is left and each stat
                    // is set to 1.5. Example: with only 5 to spare, amountOfWay becomes (4+5)/10 =
                    // 0.9 and fatigue is set to -1.
                    if(totalFoodEaten < trekTotal)
                    {
                        Debug.Log("You Didn't Eat Enough");
                        if((trekTotal - totalFoodEaten) < youHaveTotal)
                        {
                            float left = youHaveTotal - (trekTotal - totalFoodEaten);
                            Debug.Log("You have a enough energy tho: " + left);
                            DayController.instance.fatigue.setValue(left/2);
                            DayController.instance.hunger.setValue(left/2);
                            DayController.instance.saveGame();
                        }else {
                            Debug.Log("You are screwed: " + youHaveTotal);
                            amountOfWay = ((totalFoodEaten + youHaveTotal) / (trekTotal));
                            DayController.instance.fatigue.setValue(-1);
                            DayController.instance.saveGame();
                        }
                    }
                    else
                    {
                        Debug.Log("You Ate Plenty");
                        // Surplus food is split evenly between the two stats. Example: eating 12
                        // for a trek of 10 adds 1 to each.
                        float extra = totalFoodEaten - trekTotal;
                        DayController.instance.fatigue.modifyValue(extra / 2);
                        DayController.instance.hunger.modifyValue(extra / 2);
                        DayController.instance.saveGame();
                    }
                    // The dotted line animates amountOfWay of the leg. The coroutine waits until
                    // it stops traveling, then one more second.
                    dottedLines[lower].startDottedLines(forward, amountOfWay);
                    Debug.Log("Dotted Lines Starting");
                    while (dottedLines[lower].traveling)
                    {
                        yield return null;
                    }
                    Debug.Log("Dotted Lines Finished");
                    yield return new WaitForSeconds(1);
                }
                Debug.Log("Starting Load");
                AsyncOperation async = Application.LoadLevelAsync(levelName);
                yield return async;
                Debug.Log("Loading complete");
            }
            // The map closes after the load, or at once when no load was needed.
            closeMenu();
        }else {
            // A declined trip reopens the map from the loaded scene, keeping the season shown by
            // the current map sprite.
            openMap(mapImage.sprite == summerImage);
        }
    }

    /// <summary>
    /// Returns 0 to 3 for the four camp scenes, 5 for MainMenu, and -1 for any other scene.
    /// </summary>
    public static int getCurrentCampId()
    {
        if (Application.loadedLevelName.Equals("Woodland"))
        {
            return 0;
        }else if (Application.loadedLevelName.Equals("WoodlandLake"))
        {
            return 1;
        }else if (Application.loadedLevelName.Equals("Alpine"))
        {
            return 2;
        }else if (Application.loadedLevelName.Equals("Mountain"))
        {
            return 3;
        } else if (Application.loadedLevelName.Equals("MainMenu"))
        {
            return 5;
        }
        return -1;
    }
}
