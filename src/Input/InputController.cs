/*
 * Gathers input from mouse and keyboard, a gamepad, or touch with an on-screen pad into one shared
 * set of pointer, axis and button states. Other code reads these through the static instance. The
 * mode is read from OMOPlayerPrefs on every getInput call, so setInput takes effect at the next
 * check. Update first lets the double-tap listener process the mode, then fills displayInput, the
 * axes and the named buttons for that mode. Last, it hit-tests the pointer against the collider
 * buttons unless a gamepad is in use. Awake must run before Update because it creates every state
 * object Update writes.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

    public enum InputType
    {
        MouseKeyboard,
        Touch,
        Controller
    }

    public InputType DEPCinput = InputType.MouseKeyboard;

    public DisplayInput displayInput;

    public static InputController instance;

    public InputAxis vertical;

    public InputAxis horizontal;

    public InputButton enter;

    public InputButton startButton;

    public InputButton backButton;

    public InputButton inventory;

    /// <summary>
    /// Passed by value to DoubleTapListener in Awake, so changing it later does not affect the
    /// listener already built.
    /// </summary>
    public float doubleTapTime = 0.2f;

    public float doubleTapDistance = 30;


    /// <summary>
    /// Screen buttons matched by the collider under the pointer; each entry's flags are rewritten
    /// every frame.
    /// </summary>
    public ColliderButton[] buttons;

    public DpadController dpad;

    public DoubleTapListener doubleTapListener;

    /// <summary>
    /// Sprite shown as the gamepad cursor; its enabled flag is what isCursorActive reports.
    /// </summary>
    public SpriteRenderer cursor;
    public float cursorSensitivity;

    private Camera cam;

    /// <summary>
    /// Collected once in Awake, so event systems created later are not rewired for the gamepad.
    /// </summary>
    private UnityEngine.EventSystems.EventSystem[] eventSyss;

	// Use this for initialization
	void Awake () {
        // Only touch mode keeps the on-screen pad enabled.
        switch (getInput())
        {
            case InputType.Controller:
            case InputType.MouseKeyboard:
                if (this.dpad != null)
                {
                    this.dpad.setEnabled(false);
                }
                break;
        }

        PointType main = new PointType(PointType.PType.Main,false, false,false,  false);
        PointType sec = new PointType(PointType.PType.Secondary,  false, false,false, false);


        displayInput = new DisplayInput(main, sec);

        // A gamepad has no pointer of its own, so the pointer starts at the screen centre.
        if (getInput() == InputType.Controller)
        {
            this.displayInput.point = new Vector2(Screen.width / 2, Screen.height / 2);
        }

        doubleTapListener = new DoubleTapListener(doubleTapTime, doubleTapDistance);

        vertical = new InputAxis();
        vertical.value = 0;
        horizontal = new InputAxis();
        horizontal.value = 0;

        enter = new InputButton();
        enter.onUp = false;
        enter.onDown = false;

        startButton = new InputButton();
        startButton.onUp = false;
        startButton.onDown = false;

        backButton = new InputButton();
        backButton.onUp = false;
        backButton.onDown = false;

        inventory = new InputButton();
        inventory.onUp = false;
        inventory.onDown = false;

        this.eventSyss = FindObjectsOfType<UnityEngine.EventSystems.EventSystem>();

        // Set last, after all the state objects exist.
        InputController.instance = this;
	}
	
	// Update is called once per frame
	void Update () {

        // Camera.main is looked up until one is found, then cached.
        if (this.cam == null)
        {
            this.cam = Camera.main;
        }

        if (doubleTapListener != null)
        {
            // Runs before the mode branches, which read doubleTapListener.isActive as the switch
            // to the secondary pointer.
            doubleTapListener.process(getInput());
        }

        if (getInput() == InputType.MouseKeyboard)
        {
            displayInput.point = Input.mousePosition;

            // While the double-tap state is on, the left button drives the secondary pointer;
            // otherwise the right button does.
            if (doubleTapListener.isActive)
            {
                displayInput.sec.active = Input.GetMouseButton(0);
                displayInput.sec.held = Input.GetMouseButton(0);
                displayInput.sec.onDown = Input.GetMouseButtonDown(0);
                displayInput.sec.onUp = Input.GetMouseButtonUp(0);
            }
            else
            {
                displayInput.sec.active = Input.GetMouseButton(1);
                displayInput.sec.held = Input.GetMouseButton(1);
                displayInput.sec.onDown = Input.GetMouseButtonDown(1);
                displayInput.sec.onUp = Input.GetMouseButtonUp(1);
            }
            // Main and secondary are exclusive: main.held needs the left button and no active
            // secondary.
            displayInput.main.active = !displayInput.sec.active;
            displayInput.main.held = Input.GetMouseButton(0) && !displayInput.sec.active;
            displayInput.main.onDown = Input.GetMouseButtonDown(0);
            displayInput.main.onUp = Input.GetMouseButtonUp(0);

            // An axis counts as held at full tilt, or when it moves further from zero than last
            // frame and beyond 0.2. For example, 0.3 then 0.5 is held, 0.5 then 0.4 is not, and 0
            // is never held. The old value is compared before it is overwritten below.
            vertical.held = Mathf.Abs(Input.GetAxis("Vertical")) == 1 ||  ((Input.GetAxis("Vertical") > 0) ? Input.GetAxis("Vertical") > vertical.value : Input.GetAxis("Vertical") < vertical.value) && Mathf.Abs(Input.GetAxis("Vertical")) > 0.2f;
            vertical.value = Input.GetAxis("Vertical");
            horizontal.held = Mathf.Abs(Input.GetAxis("Horizontal")) == 1 ||  ((Input.GetAxis("Horizontal") > 0) ? Input.GetAxis("Horizontal") > horizontal.value : Input.GetAxis("Horizontal") < horizontal.value) && Mathf.Abs(Input.GetAxis("Horizontal")) > 0.2f;
            horizontal.value = Input.GetAxis("Horizontal");

            enter.onDown = Input.GetKeyDown(KeyCode.Return);
            enter.onUp = Input.GetKeyUp(KeyCode.Return);
            enter.held = Input.GetKey(KeyCode.Return);

            startButton.onDown = Input.GetKeyDown(KeyCode.Escape);
            startButton.onUp = Input.GetKeyUp(KeyCode.Escape);
            startButton.held = Input.GetKey(KeyCode.Escape);

            inventory.onDown = Input.GetButtonDown("Inventory");
            inventory.onUp = Input.GetButtonUp("Inventory");
            inventory.held = Input.GetButton("Inventory");

            // The keyboard has no back button here, so it never fires.
            backButton.onDown = false;
            backButton.onUp = false;
            backButton.held = false;
        }
        else
        if (getInput() == InputType.Controller)
        {

            // Without a single gamepad the mode falls back to mouse and keyboard, and the rest of
            // this frame, including the collider buttons, is skipped.
            GPInputGamePad gp = GPInputController.getInstance().getSoloGamePad();

            if (gp == null)
            {
                InputController.setInput(InputType.MouseKeyboard);
                return;
            }

            // Points each event system's input modules at the axis and button names from the
            // gamepad's mapping, so UI navigation follows the left stick, A and B. This is
            // repeated every frame.
            foreach (UnityEngine.EventSystems.EventSystem es in eventSyss)
            {
                es.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>().horizontalAxis = gp.getLeftAnalog().xAxis.getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0, false).name;
                es.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>().verticalAxis = gp.getLeftAnalog().yAxis.getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0, false).name;

                es.GetComponent<XboxInputModule>().horizontalAxis = gp.getLeftAnalog().xAxis.getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0, false).name;
                es.GetComponent<XboxInputModule>().verticalAxis = gp.getLeftAnalog().yAxis.getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0, false).name;


                // Submit and cancel are only reassigned when the mapping has an entry for that
                // button.
                if (gp.getAButton().getInputManager(GPInputController.getInstance().mapType.ToString() +"0",0) != null)
                {
                    es.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>().submitButton = gp.getAButton().getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0).name;
                }

                if (gp.getBButton().getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0) != null)
                {
                    es.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>().cancelButton = gp.getBButton().getInputManager(GPInputController.getInstance().mapType.ToString() + "0", 0).name;

                }
            }

            if (gp == null)
            {
                Debug.Log("Can't Do This!");
                return;
            }

            // With the double-tap state on, A drives the secondary pointer; without it the
            // secondary pointer is off.
            if (doubleTapListener.isActive)
            {
                displayInput.sec.active = gp.getAButton().held;
                displayInput.sec.held = gp.getAButton().held;
                displayInput.sec.onDown = gp.getAButton().down;
                displayInput.sec.onUp = gp.getAButton().up;
            }
            else
            {
                displayInput.sec.active = false;
                displayInput.sec.held = false;
                displayInput.sec.onDown = false;
                displayInput.sec.onUp = false;
            }
            displayInput.main.active = !displayInput.sec.active;
            displayInput.main.held = gp.getAButton().held && !displayInput.sec.active;
            displayInput.main.onDown = gp.getAButton().down;
            displayInput.main.onUp = gp.getAButton().up;

            // Same held rule as the keyboard branch, using the left stick, which also moves the
            // cursor below.
            vertical.held = Mathf.Abs(gp.getLeftAnalog().yAxis.value) == 1 || ((gp.getLeftAnalog().yAxis.value > 0) ? gp.getLeftAnalog().yAxis.value > vertical.value : gp.getLeftAnalog().yAxis.value < vertical.value) && Mathf.Abs(gp.getLeftAnalog().yAxis.value) > 0.2f;
            vertical.value = gp.getLeftAnalog().yAxis.value;
            horizontal.held = Mathf.Abs(gp.getLeftAnalog().xAxis.value) == 1 || ((gp.getLeftAnalog().xAxis.value > 0) ? gp.getLeftAnalog().xAxis.value > horizontal.value : gp.getLeftAnalog().xAxis.value < horizontal.value) && Mathf.Abs(gp.getLeftAnalog().xAxis.value) > 0.2f;
            horizontal.value = gp.getLeftAnalog().xAxis.value;

            enter.onDown = gp.getAButton().down;
            enter.onUp = gp.getAButton().up;
            enter.held = gp.getAButton().held;

            startButton.onDown = gp.getRightMenuButton().down;
            startButton.onUp = gp.getRightMenuButton().up;
            startButton.held = gp.getRightMenuButton().held;

            inventory.onDown = gp.getYButton().down;
            inventory.onUp = gp.getYButton().up;
            inventory.held = gp.getYButton().held;

            backButton.onDown = gp.getBButton().down;
            backButton.onUp = gp.getBButton().up;
            backButton.held = gp.getBButton().held;

            // The cursor may only be shown when no main menu is open, it is not night and the map
            // is closed.
            bool ok = true;
            if (MainMenuController.instance != null && MainMenuController.instance.isMenuOpen())
            {
                ok = false;
            }
            if (DayController.instance != null && DayController.instance.night)
            {
                ok = false;
            }
            if (MapMapController.getOpen())
            {
                ok = false;
            }

            // Pushing the left trigger past half shows the cursor at the HUD position or the
            // screen centre. Dropping below half, or losing ok, hides it where it is.
            if (isCursorActive() == false && gp.getLeftTrigger().value > 0.5f && ok)
            {
                this.enableGamepadCursor(true, this.getCursorStartWorldPosition());
            }

            if (isCursorActive())
            {
                if (gp.getLeftTrigger().value < 0.5f || !ok)
                {
                    this.enableGamepadCursor(false, this.cursor.transform.position);
                }
            }

            if (isCursorActive())
            {
                // Movement is the left stick scaled by cursorSensitivity per second, so it does
                // not depend on frame rate.
                this.cursor.transform.Translate(new Vector3(gp.getLeftAnalog().xAxis.value, gp.getLeftAnalog().yAxis.value, 0) * this.cursorSensitivity * Time.deltaTime);

                // Each check moves the cursor back to the matching viewport edge in world space
                // when its screen position leaves the screen.
                if (cam.WorldToScreenPoint(this.cursor.transform.position).x < 0)
                {
                    this.cursor.transform.position = new Vector3(cam.ViewportToWorldPoint(new Vector2(0, 0)).x, this.cursor.transform.position.y, this.cursor.transform.position.z);
                }
                if (cam.WorldToScreenPoint(this.cursor.transform.position).x > Screen.width)
                {
                    this.cursor.transform.position = new Vector3(cam.ViewportToWorldPoint(new Vector2(1, 0)).x, this.cursor.transform.position.y, this.cursor.transform.position.z);
                }
                if (cam.WorldToScreenPoint(this.cursor.transform.position).y < 0)
                {
                    this.cursor.transform.position = new Vector3(this.cursor.transform.position.x, cam.ViewportToWorldPoint(new Vector2(0, 0)).y, this.cursor.transform.position.z);
                }
                if (cam.WorldToScreenPoint(this.cursor.transform.position).y > Screen.height)
                {
                    this.cursor.transform.position = new Vector3(this.cursor.transform.position.x, cam.ViewportToWorldPoint(new Vector2(1, 1)).y, this.cursor.transform.position.z);
                }


                // The pointer follows the cursor only while the cursor is shown; otherwise it
                // keeps its last value.
                displayInput.point = cam.WorldToScreenPoint(this.cursor.transform.position);
            }

        }
        else if (getInput() == InputType.Touch)
        {
            // Touch reports the secondary pointer as held for the whole double-tap state, with its
            // edges taken from the first touch's phase.
            if (doubleTapListener.isActive)
            {
                displayInput.sec.active = true;
                displayInput.sec.held = true;
                displayInput.sec.onDown = Input.GetTouch(0).phase == TouchPhase.Began;
                displayInput.sec.onUp = Input.GetTouch(0).phase == TouchPhase.Ended;
            }
            else
            {
                displayInput.sec.active = false;
                displayInput.sec.held = false;
                displayInput.sec.onDown = false;
                displayInput.sec.onUp = false;
            }
            // The main pointer is active while any finger touches and no secondary is active.
            displayInput.main.active = Input.touchCount > 0 && !displayInput.sec.active;
            displayInput.main.held = Input.touchCount > 0 && !displayInput.sec.active;
            if (displayInput.main.active)
            {
                displayInput.main.onDown = Input.GetTouch(0).phase == TouchPhase.Began;
                displayInput.main.onUp = Input.GetTouch(0).phase == TouchPhase.Ended;
            }
            else
            {
                displayInput.main.onDown = false;
                displayInput.main.onUp = false;
            }

            // With no touch, the pointer stays where the last touch was.
            if (Input.touchCount > 0)
            {
                displayInput.point = Input.GetTouch(0).position;
            }

            if (dpad != null)
            {
                if (dpad.isActive)
                {
                    // Clearing the pointer state while the pad is dragged stops that finger from
                    // also pressing collider buttons.
                    this.makeEmptyInput();
                    vertical.value = dpad.vertical;
                    vertical.held = true;
                    horizontal.value = dpad.horizontal;
                    horizontal.held = true;
                }
                else
                {
                    vertical.value = 0;
                    vertical.held = false;
                    horizontal.value = 0;
                    horizontal.held = false;

                }
            }

            // Touch has no hardware buttons, so only the edge flags are cleared; held keeps
            // whatever value it had.
            enter.onDown = false;
            enter.onUp = false;

            startButton.onDown = false;
            startButton.onUp = false;

            backButton.onDown = false;
            backButton.onUp = false;

            inventory.onDown = false;
            inventory.onUp = false;
        }

        // Collider buttons respond to the pointer in mouse and touch modes.
        if (getInput() != InputType.Controller)
        {
            // Stays empty until a camera is found, so no button can be hit.
            RaycastHit2D[] hits = new RaycastHit2D[0];
            if (cam != null)
            {
                hits = Physics2D.RaycastAll(cam.ScreenToWorldPoint(displayInput.point), Vector2.zero);
            }
            for (int j = 0; j < buttons.Length; j++)
            {
                // While a pointer is held over a button, the first frame sets onDown and later
                // frames only set held. Sliding off clears all flags without onUp.
                if (displayInput.main.held || displayInput.sec.held)
                {
                    bool ok = false;
                    foreach (RaycastHit2D hit in hits)
                    {
                        if (hit.collider == buttons[j].collider)
                        {
                            ok = true;
                        }
                    }
                    if (ok)
                    {
                        if (!buttons[j].held)
                        {
                            buttons[j].onDown = true;
                            buttons[j].onUp = false;
                        }
                        else
                        {
                            buttons[j].onDown = false;
                        }
                        buttons[j].held = true;
                        // A main release reported while the pointer is still held, as on the touch
                        // Ended frame, completes the press with onUp and a click sound.
                        if (displayInput.main.onUp)
                        {
                            buttons[j].onUp = true;
                            buttons[j].held = false;
                            SoundController.instance.makeClickSound();
                        }
                    }
                    else
                    {
                        buttons[j].held = false;
                        buttons[j].onUp = false;
                        buttons[j].onDown = false;
                    }
                }
                else
                {
                    // When the pointer lets go, a button that was held fires onUp and plays the
                    // click.
                    if (buttons[j].held)
                    {
                        buttons[j].held = false;
                        buttons[j].onUp = true;
                        buttons[j].onDown = false;
                        SoundController.instance.makeClickSound();
                    }
                    else
                    {
                        buttons[j].held = false;
                        buttons[j].onUp = false;
                        buttons[j].onDown = false;
                    }
                }
            }
        }
        else
        {
            // In gamepad mode every flag is cleared each frame, so no press left over from another
            // mode carries into it.
            for (int j = 0; j < buttons.Length; j++)
            {
                buttons[j].held = false;
                buttons[j].onDown =  false;
                buttons[j].onUp = false;
            }
        }
	}

    #region getter


    /// <summary>
    /// Returns a copy of the first button with this name, so callers cannot change its flags; an
    /// unknown name gives all false.
    /// </summary>
    public InputButton getButton(string buttonName)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].buttonName == buttonName)
            {
                return new InputButton(buttons[i].onDown, buttons[i].onUp, buttons[i].held);
            }
        }
        return new InputButton(false, false, false);
    }

    #endregion


    /// <summary>
    /// Clears both pointers; Update calls this while the touch pad is dragged.
    /// </summary>
    public void makeEmptyInput()
    {
        displayInput.main.active = false;
        displayInput.main.held = false;
        displayInput.main.onDown = false;
        displayInput.main.onUp = false;
        displayInput.sec.active = false;
        displayInput.sec.held = false;
        displayInput.sec.onDown = false;
        displayInput.sec.onUp = false;
    }

    /// <summary>
    /// Does nothing without a cursor sprite, and keeps the sprite's own z so only x and y move.
    /// </summary>
    private void enableGamepadCursor(bool active, Vector3 worldPosition)
    {
        if (this.cursor == null)
        {
            return;
        }
        this.cursor.enabled = active;
        worldPosition.z = this.cursor.transform.position.z;
        this.cursor.transform.position = worldPosition;

    }

    /// <summary>
    /// Uses the HUD's position when a HUD exists, otherwise the world point at the screen centre,
    /// with z set to zero in both cases.
    /// </summary>
    public Vector3 getCursorStartWorldPosition()
    {
        if (HUDController.instance != null)
        {
            Vector3 v = HUDController.instance.transform.position;
            v.z = 0;
            return v;
        }
        else
        {
            Vector3 v = cam.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));
            v.z = 0;
            return v;
        }
    }

    public bool isCursorActive()
    {
        if (this.cursor == null)
        {
            return false;
        }
        return this.cursor.enabled;
    }

    /// <summary>
    /// The mode is stored as an int under InputType. With nothing stored it is 0, which is
    /// MouseKeyboard.
    /// </summary>
    public static InputType getInput()
    {
        return (InputType)OMOPlayerPrefs.GetInt("InputType",0);

    }

    /// <summary>
    /// Persists the mode, so every later getInput call reads it.
    /// </summary>
    public static void setInput(InputType it)
    {
        Debug.Log("Set Input: " + it);
        OMOPlayerPrefs.SetInt("InputType", (int)it);

    }

    /// <summary>
    /// True only on the frame the gamepad's RB is pressed, and only in controller mode.
    /// </summary>
    public static bool didSelectControllerNextEqiuped()
    {
        if (InputController.getInput() == InputType.Controller)
        {
            GPInputGamePad gp = GPInputController.getInstance().getSoloGamePad();
            return gp != null && gp.getRbButton().down;
        }

        return false;
    }

    /// <summary>
    /// Same rule as the RB check, for LB.
    /// </summary>
    public static bool didSelectControllerLastEqiuped()
    {
        if (InputController.getInput() == InputType.Controller)
        {
            GPInputGamePad gp = GPInputController.getInstance().getSoloGamePad();
            return gp != null && gp.getLbButton().down;
        }

        return false;
    }
}
