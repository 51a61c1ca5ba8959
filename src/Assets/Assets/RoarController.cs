/*
 * Plays a bear's roar as sprite frames facing the player, driven by one coroutine that runs until
 * it is stopped from outside. startToRoar starts the coroutine by its string name, which is what
 * lets stopRoaring end it with StopCoroutine and then unpause the AnimationController. The
 * coroutine pauses that controller, shows a stand-up pose, and then cycles growl frames for as
 * long as SoundController reports the growl sound still playing.
 */
using UnityEngine;
using System.Collections;

public class RoarController : MonoBehaviour
{
    #region Variables

    //! Public
    public AnimationController animController;
    /// <summary>
    /// All three frame arrays are indexed by the direction value from
    /// PlayerController.getDirection, so each needs one entry per direction the bear can face.
    /// </summary>
    public Sprite[] standingUpFrames;
    public Sprite[] standUpFrames;
    public SpriteGroup[] growlFrames;
    public float roarFrameRate;

    #endregion
    #region Roar

    #region Public

    //! Public
    public void startToRoar(Vector2 directionToPlayer)
    {
        // The direction is passed as an int because the coroutine is started by name, which takes
        // a single object argument.
        StartCoroutine("roar", (int)PlayerController.getDirection(directionToPlayer));
    }

    public void stopRoaring()
    {
        StopCoroutine("roar");
        animController.setPause(false);
    }

    #endregion
    #region Helpers

    private IEnumerator roar(int direction)
    {
        animController.setPause(true);
        animController.changeRotation((AnimationController.Direction)direction);

        animController.setPlayerSprite(standingUpFrames[direction]);
        yield return new WaitForSeconds(animController.frameRate);
        animController.setPlayerSprite(standUpFrames[direction]);
        // This loop never exits, so the roar lasts until stopRoaring is called; between growls the
        // bear holds the stand-up frame.
        while (true)
        {
            while (isSoundGoingStill())
            {
                for (int i = 0; i < growlFrames[direction].sprites.Length; i++)
                {
                    animController.setPlayerSprite(growlFrames[direction].sprites[i]);
                    yield return new WaitForSeconds(roarFrameRate);
                }

                yield return null;
            }

            animController.setPlayerSprite(standUpFrames[direction]);

            yield return null;
        }
    }

    public bool isSoundGoingStill()
    {
        return SoundController.instance.getIsGrowlingSound();
    }

    #endregion

    [System.Serializable]
    public class SpriteGroup
    {
        public Sprite[] sprites;
    }

    #endregion
}
