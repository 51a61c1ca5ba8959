/*
 * Detects a double press for touch, mouse or the single gamepad, depending on which input type
 * process is given. Call process once per frame. Two presses count as a double press when the
 * second starts within tapDiff seconds of the first; for touch and mouse, the two must also land
 * within touchDiff pixels. isActive then stays true until the press is released.
 */
using UnityEngine;

public class DoubleTapListener
{

    public bool isActive;

    /// <summary>
    /// Starts far in the past so the very first press can only ever be recorded as a first tap.
    /// </summary>
    private float lastTap = -100;
    private Vector2 lastTapPosition;

    /// <summary>
    /// Seconds, compared against Time.time.
    /// </summary>
    public float tapDiff = 0.2f;
    /// <summary>
    /// Distance in screen pixels between the two presses.
    /// </summary>
    public float touchDiff = 30;

    public DoubleTapListener(float tapDiff, float touchDiff)
    {
        this.tapDiff = tapDiff;
        this.touchDiff = touchDiff;
    }

    public void process(InputController.InputType type)
    {
        if (type == InputController.InputType.Touch)
        {
            if (!isActive)
            {
                if (Input.touchCount > 0)
                {

                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // Example: the first tap is at 5.0 s and tapDiff is 0.2, so a press at
                        // 5.15 s passes because 5.2 > 5.15.
                        if (lastTap + tapDiff > Time.time)
                        {
                            if ((lastTapPosition - Input.GetTouch(0).position).magnitude < touchDiff)
                            {
                                isActive = true;
                                Debug.Log("Double Tap!");

                            }
                            else
                            {
                                // A second tap that lands too far away is discarded rather than
                                // becoming a new first tap, so the next press starts a fresh pair.
                                lastTap = -10;
                            }
                        }
                        else
                        {
                            lastTap = Time.time;
                            lastTapPosition = Input.GetTouch(0).position;
                        }
                    }

                }
            }
            else
            {
                // The state stays active while any finger is down, and clears once all are lifted.
                if (Input.touchCount == 0)
                {
                    isActive = false;
                    lastTap = -10;
                }
            }
        }
        else
        if (type == InputController.InputType.MouseKeyboard)
        {
            if (isActive)
            {
                if (!Input.GetMouseButton(0))
                {
                    isActive = false;
                    lastTap = -10;
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (lastTap + tapDiff > Time.time)
                    {
                        if ((lastTapPosition - new Vector2(Input.mousePosition.x, Input.mousePosition.y)).magnitude < touchDiff)
                        {
                            isActive = true;
                            Debug.Log("Double Tap!");
                        }
                        else
                        {
                            lastTap = -10;
                        }

                    }
                    else
                    {
                        lastTap = Time.time;
                        // The Vector3 mouse position converts implicitly to Vector2, dropping z.
                        lastTapPosition = Input.mousePosition;
                    }
                }
            }
        }
        else
        if (type == InputController.InputType.Controller)
        {
            // With no solo gamepad, the call returns with all state left as it was.
            GPInputGamePad gp = GPInputController.getInstance().getSoloGamePad();
            if (gp == null)
            {
                return;
            }
            if (!isActive)
            {
                if (gp.getAButton().down)
                {
                    // Gamepad presses have no position, so only the timing window is checked.
                    if (lastTap + tapDiff > Time.time)
                    {
                        isActive = true;
                        Debug.Log("Double Tap!");
                    }
                    else
                    {
                        lastTap = Time.time;
                    }


                }
            }
            else
            {
                if (!gp.getAButton().held)
                {
                    isActive = false;
                    lastTap = -10;
                }
            }
        }
    }
}
