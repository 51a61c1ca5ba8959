/*
 * Switches the player to running sprite sequences when the Rigidbody2D moves faster than
 * overrideSpeed, and otherwise defers to the base controller.
 */
using UnityEngine;

public class VariableSpeedAnimation : AnimationController {

    /// <summary>
    /// Compared against the Rigidbody2D velocity magnitude, in world units per second.
    /// </summary>
    public float overrideSpeed = 2;

    public Sprite[] runForwardSequence;
    public Sprite[] runBackwardSequence;
    public Sprite[] runSidewaysSequence;

    public override void setPlayerSpriteWithDir(Direction dir, int set)
    {
        // Above the threshold, the frame index is clamped to the sequence's last frame; for
        // example, set 5 with four run sprites shows frame 3. Directions other than the four
        // handled set no sprite.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > overrideSpeed)
        {
            if (dir == Direction.Forward)
            {
                if (set >= runForwardSequence.Length)
                {
                    set = runForwardSequence.Length - 1;
                }
                setPlayerSprite(runForwardSequence[set]);
            }
            else if (dir == Direction.Right || dir == Direction.Left)
            {
                if (set >= runSidewaysSequence.Length)
                {
                    set = runSidewaysSequence.Length - 1;
                }
                setPlayerSprite(runSidewaysSequence[set]);
            }
            else if (dir == Direction.Backwards)
            {
                if (set >= runBackwardSequence.Length)
                {
                    set = runBackwardSequence.Length - 1;
                }
                setPlayerSprite(runBackwardSequence[set]);
            }
        }
        else
        {
            base.setPlayerSpriteWithDir(dir, set);
        }
    }

    public override Sprite[] getOverrideSprites(Direction direction)
    {
        // Same speed test as setPlayerSpriteWithDir, so both methods agree on whether run
        // sequences are in use.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > overrideSpeed)
        {
            if (direction == Direction.Forward)
            {
                return runForwardSequence;
            }
            else if (direction == Direction.Right || direction == Direction.Left)
            {
                return runSidewaysSequence;
            }
            else if (direction == Direction.Backwards)
            {
                return runBackwardSequence;
            }
        }
        else
        {
            base.getOverrideSprites(direction);
        }

        return null;
    }
}
