/*
 * Holds one gamepad object per joystick behind a lazily created singleton. getInstance builds a
 * GameObject, adds this component and fills gamePads from the joysticks connected at that moment.
 * Each Update then processes every pad, passing the mapType name as the input prefix.
 * getSoloGamePad picks a single pad by soloGamePadId and returns null to mean the keyboard;
 * hasGamepad relies on that null.
 */
using UnityEngine;

public class GPInputController : MonoBehaviour {

    public enum Player
    {
        P1=0,P2,P3,P4
    }

    public enum MapType
    {
        OSX,Keyboard,XboxOne
    }

    public MapType mapType;
    public GPInputGamePad[] gamePads;
    public Vector2 keyboardPlayerCenter;
    int soloGamePadId;
    static GPInputController instance;
    // Use this for initialization
    void Start () {

        keyboardPlayerCenter = new Vector2(Screen.width / 2, Screen.height / 2);
	}
	
	// Update is called once per frame
	void Update () {
        // gamePads stays null when this component was added some way other than getInstance, since
        // only setUp fills it.
        if (gamePads != null)
        {
            foreach (GPInputGamePad gamePad in gamePads)
            {
                gamePad.process(mapType.ToString());
            }
        }
	}

    public static GPInputController getInstance()
    {
        // Joysticks plugged in after the first call are not counted, because the array is sized
        // only here.
        if (instance == null)
        {
            GameObject gamePadGO = new GameObject();
            gamePadGO.transform.position = Vector3.zero;
            gamePadGO.name = "_InputController";
            instance = gamePadGO.AddComponent<GPInputController>();
            instance.setUp();
            Debug.Log("Create New Instance");
        }
        return instance;
    }

    void setUp()
    {
        instance = this;
        int extras = 0;
        // With extras at 0 the slots map straight to joysticks. Example: two joysticks give
        // gamePads[0] as controller 0 and gamePads[1] as controller 1.
        gamePads = new GPInputGamePad[Input.GetJoystickNames().Length+extras];
        for (int i = extras; i < gamePads.Length; ++i)
        {
            gamePads[i] = new GPInputGamePadController(i-extras);
        }
    }

    public int getTotalPlayers()
    {
        return gamePads.Length;
    }

    public GPInputGamePad getPlayer(int player)
    {
        // Indices at or past the pad count return null rather than throwing.
        if (player >= getTotalPlayers())
        {
            return null;
        }
        return gamePads[player];
    }

    public GPInputGamePad getPlayer(Player player)
    {
        if ((int)player >= getTotalPlayers())
        {
            return null;
        }
        return gamePads[(int)player];
    }

    public Vector2 getKeyboardPlayerCenter()
    {
        return keyboardPlayerCenter;
    }

    public void setKeyboardPlayerCenter(Vector2 center)
    {
        keyboardPlayerCenter = center;
    }

    public bool isKeyboard(int index)
    {
        return false;
    }

    public bool hasGamepad()
    {
        return getSoloGamePad() != null;
    }

    public GPInputGamePad getSoloGamePad()
    {
        int player = soloGamePadId;
        // Example: soloGamePadId 1 needs at least two pads; with one pad the method returns null.
        if (gamePads.Length >= (player + 1))
        {
            return gamePads[player];
        }
        else
        {
            return null; //Keyboard!
        }
    }

    public void setSoloGamePad(int gamePadId)
    {
        soloGamePadId = gamePadId;
    }
}
