/*
 * Drives a sprite's walk cycle and idle pose from its Rigidbody2D velocity, and ties its draw
 * order to its vertical position. Start launches a single coroutine. Every frameRate seconds,
 * unless paused, it picks a facing from the dominant velocity axis and steps a frame index through
 * the matching sequence, or shows the idle sprite when the body is still. It also mirrors the
 * renderer for Left. Sprites pass through setPlayerSprite so a found ShadowCreator gets the same
 * sprite, while Update sets the sorting order every frame, independent of the coroutine.
 */
using UnityEngine;
using System.Collections;

public class AnimationController : MonoBehaviour
{
    public enum Direction
    {
        Forward, Right, Backwards, Left
    }

    public SpriteRenderer objectRenderer;
    public ShadowCreator shadowCreator;

    public Sprite[] walkForwardSequence;
    public Sprite forwardSprite;

    public Sprite[] walkBackwardSequence;
    public Sprite backwardSprite;

    public Sprite[] walkSidewaysSequence;
    public Sprite sidewaysSprite;

    /// <summary>
    /// While true, the coroutine waits frame by frame, so the sprite, facing and shadow search all
    /// freeze; Update keeps sorting.
    /// </summary>
    bool pause;

    /// <summary>
    /// Seconds between coroutine steps, which is also how long each walk frame is shown.
    /// </summary>
    public float frameRate = 0.1f;
    public virtual void Start()
    {
        StartCoroutine(animationController());
    }

    void Update()
    {
        // Lower on screen draws on top: a y of 2.34 gives order -23, and a y of -0.5 gives 5.
        objectRenderer.sortingOrder = Mathf.RoundToInt(getPosition()*-10);

        if(shadowCreator!=null)
        {
            shadowCreator.setSortingOrder(Mathf.RoundToInt(getPosition() * -10));
        }
    }

    public virtual float getPosition()
    {
        return transform.position.y;
    }

    /// <summary>
    /// The coroutine takes its override branch whenever this returns non-null. Left and Right share
    /// the sideways frames, which are mirrored for Left.
    /// </summary>
    public virtual Sprite[] getOverrideSprites(Direction direction)
    {
        switch(direction)
        {
            case Direction.Forward:
                return walkForwardSequence;

            case Direction.Right:
            case Direction.Left:
                return walkSidewaysSequence;

            case Direction.Backwards:
                return walkBackwardSequence;
        }

        // Reached only for a Direction value outside the four named ones.
        return null;
    }

    IEnumerator animationController()
    {
        // set is the index of the next walk frame. lastDir survives idle periods so the idle
        // sprite matches the last movement.
        int set = 0;
        Direction lastDir = Direction.Forward;

        while (true)
        {

            while(pause)
            {
                yield return null;
            }

            // Searches for a shadow on each step until one is found: first on this object, then on
            // the renderer's direct children, stopping at the first match.
            if (shadowCreator==null)
            {

                shadowCreator = GetComponent<ShadowCreator>();
                for (int i = 0; i < objectRenderer.transform.childCount && shadowCreator == null; i++)
                {
                    shadowCreator = objectRenderer.transform.GetChild(i).GetComponent<ShadowCreator>();
                }
            }
            //animation
            if (GetComponent<Rigidbody2D>().velocity.magnitude > 0)
            {
                // Vertical wins only if it is strictly larger, so equal magnitudes such as (1,1)
                // count as sideways and face Right. Positive y means moving up the screen, which
                // faces Backwards.
                if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x))
                {
                    if (GetComponent<Rigidbody2D>().velocity.y > 0)
                    {
                        lastDir = Direction.Backwards;
                    }
                    else if (GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        lastDir = Direction.Forward;
                    }

                }
                else
                {
                    if (GetComponent<Rigidbody2D>().velocity.x > 0)
                    {
                        lastDir = Direction.Right;
                    }
                    else if (GetComponent<Rigidbody2D>().velocity.x < 0)
                    {
                        lastDir = Direction.Left;
                    }
                }

                // Shows the frame at set, clamped to the last frame if a switch to a shorter
                // sequence left set past its end. The override branch below then sets the sprite
                // again.
                setPlayerSpriteWithDir(lastDir, set);

                if (getOverrideSprites(lastDir) != null)
                {
                    // Resets set before indexing when the new sequence is shorter, then advances
                    // and wraps, so a 4-frame sequence shows 0,1,2,3,0.
                    if (set >= getOverrideSprites(lastDir).Length)
                    {
                        set = 0;
                    }
                    setPlayerSprite(getOverrideSprites(lastDir)[set]);
                    set++;
                    if (set == getOverrideSprites(lastDir).Length)
                    {
                        set = 0;
                    }
                }
                else
                {
                    // Used only when getOverrideSprites returns null; advances set and wraps it
                    // against the base array for lastDir.
                    set++;
                    if (lastDir == Direction.Backwards && set >= walkBackwardSequence.Length)
                    {
                        set = 0;
                    }
                    if (lastDir == Direction.Forward && set >= walkForwardSequence.Length)
                    {
                        set = 0;
                    }
                    if (lastDir == Direction.Left && set >= walkSidewaysSequence.Length)
                    {
                        set = 0;
                    }
                    if (lastDir == Direction.Right && set >= walkSidewaysSequence.Length)
                    {
                        set = 0;
                    }
                }
            }
            else
            {

                // Stopping restarts the walk at frame 0 and shows the idle sprite for the last
                // facing.
                set = 0;
                if (lastDir == Direction.Forward)
                {
                    setPlayerSprite(forwardSprite);
                }
                else if (lastDir == Direction.Right || lastDir == Direction.Left)
                {
                    setPlayerSprite(sidewaysSprite);
                }
                else if (lastDir == Direction.Backwards)
                {
                    setPlayerSprite(backwardSprite);
                }
            }


            // Left reuses the sideways frames by turning the renderer 180 degrees around Y, and
            // every other facing resets the turn, matching changeRotation.
            if (lastDir == Direction.Left)
            {
                objectRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else if (lastDir == Direction.Forward || lastDir == Direction.Backwards || lastDir == Direction.Right)
            {
                objectRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            
            yield return new WaitForSeconds(frameRate);
        }
    }

    /// <summary>
    /// Clamps instead of wrapping: a set of 5 on a 3-frame sequence shows frame 2.
    /// </summary>
    public virtual void setPlayerSpriteWithDir(Direction dir, int set)
    {
        if (dir == Direction.Forward)
        { 
            if (walkForwardSequence.Length <= set)
            {
                set = walkForwardSequence.Length - 1;
            }
            setPlayerSprite(walkForwardSequence[set]);
        }
        else if (dir == Direction.Right || dir == Direction.Left)
        {
            if (walkSidewaysSequence.Length <= set)
            {
                set = walkSidewaysSequence.Length - 1;
            }
            setPlayerSprite(walkSidewaysSequence[set]);
        }
        else if (dir == Direction.Backwards)
        {
            if (walkBackwardSequence.Length <= set)
            {
                set = walkBackwardSequence.Length - 1;
            }

            setPlayerSprite(walkBackwardSequence[set]);
        }
    }

    /// <summary>
    /// While paused, the current sprite and rotation stay as they are until the flag is cleared.
    /// </summary>
    public void setPause(bool pause)
    {
        this.pause = pause;
    }

    /// <summary>
    /// The single path for sprite changes, so the shadow, once found, always copies the body.
    /// </summary>
    public void setPlayerSprite(Sprite sprite)
    {
        objectRenderer.sprite = sprite;

        if (shadowCreator != null)
        {
            shadowCreator.setShadowSprite(sprite);
        }
    }

    /// <summary>
    /// Sets facing immediately; the coroutine overwrites it from lastDir on its next step.
    /// </summary>
    public void changeRotation (Direction dir)
    {
        if (dir == Direction.Left)
        {
            objectRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (dir == Direction.Forward || dir == Direction.Backwards || dir == Direction.Right)
        {
            objectRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
}
