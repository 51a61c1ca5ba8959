/*
 * Pools sprite objects that fly across a cut scene, each with a child shadow sprite.
 * getCutSceneObject hands back an inactive pooled object or builds a new parent-and-shadow pair,
 * and activeObject then starts its motion from the spawner's clock. Each Update reads x, y and
 * scale from that clock and the stored curves, and clears the active flag once the object drops
 * below the fall-off line. An object becomes reusable from the pool once it is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutSceneObject : MonoBehaviour
{
    bool activated = false;
    float startX, startY, startTime;
    float xRate;
    AnimationCurve ySpeedCurve, scaleCurve;
    SpriteRenderer mySprite, myShadow;

    /// <summary>
    /// Shared by every instance; OnDestroy removes entries so destroyed objects are never handed
    /// out again.
    /// </summary>
    static List<CutSceneObject> cutObjects = new List<CutSceneObject>();

    public static CutSceneObject getCutSceneObject()
    {
        foreach (CutSceneObject obj in cutObjects)
        {
            if (!obj.isActiveObject())
                return obj;
        }
        // No free object was found, so a new parent gets the main renderer and this script, and a
        // child holds the shadow renderer.
        GameObject newSpriteGO = new GameObject();
        newSpriteGO.name = "CutSceneShadow";
        SpriteRenderer newRenderer = newSpriteGO.AddComponent<SpriteRenderer>();

        GameObject parent = new GameObject();
        parent.name = "CutSceneObject";
        SpriteRenderer parentRender = parent.AddComponent<SpriteRenderer>();

        CutSceneObject newCutScene = parent.AddComponent<CutSceneObject>();
        newSpriteGO.transform.SetParent(parent.transform);

        newCutScene.setUp(parentRender, newRenderer);
        cutObjects.Add(newCutScene);

        return newCutScene;
    }

    void OnDestroy()
    {
        cutObjects.Remove(this);
    }

    public void setUp(SpriteRenderer mySprite, SpriteRenderer myShadow)
    {
        this.mySprite = mySprite;
        this.myShadow = myShadow;
    }

    private void Update()
    {
        // Renderers follow the flag on every frame. The frame that clears the flag still renders,
        // and hiding happens on the next Update.
        myShadow.enabled = activated;
        mySprite.enabled = activated;

        if (activated)
        {
            // Elapsed seconds on the spawner's clock, not Time.time, so the motion follows that
            // clock.
            float time = CutSceneSpawner.instance.getTime() - startTime;

            Vector3 pos = new Vector3(0, 0, 0);
            pos.x = getXPosition(startX, time);
            pos.y = startY - getYOffset(time);

            // Below y = -9 the object frees itself for reuse; the position is still written this
            // frame.
            if (pos.y < getFallOffYPosition())
            {
                activated = false;
            }
            this.transform.localScale = new Vector3(1, 1, 1) * getScale(time);
            this.transform.localPosition = pos;
        }

        myShadow.sortingLayerName = "Shadow";
        mySprite.sortingLayerName = "Objects";
        // Lower objects draw in front: y = 2.5 gives order -50, y = -1 gives 20.
        mySprite.sortingOrder = Mathf.RoundToInt(transform.localPosition.y * -20);
    }

    public float getScale(float time)
    {
        return scaleCurve.Evaluate(time);
    }

    public float getYOffset(float time)
    {
        return ySpeedCurve.Evaluate(time);
    }

    public float getXPosition(float x, float time)
    {
        // Moves away from x = 0 at xRate per second: x = 3, time = 2, xRate = 1.5 gives 6, and x =
        // -3 gives -6. A start of exactly 0 moves toward negative x.
        return x + (time * xRate * (x > 0 ? 1 : -1));
    }

    public float getFallOffYPosition()
    {
        return -9;
    }

    /// <summary>
    /// Needs setUp to have run first, which getCutSceneObject does, because both renderers are used
    /// here.
    /// </summary>
    public void activeObject(float startX, float startY, Sprite sprite, AnimationCurve scaleCurve, AnimationCurve ySpeedCurve, float xRate)
    {
        this.startX = startX;
        this.startY = startY;
        this.scaleCurve = scaleCurve;
        this.ySpeedCurve = ySpeedCurve;
        this.xRate = xRate;
        startTime = CutSceneSpawner.instance.getTime();
        activated = true;
        mySprite.sprite = sprite;
        myShadow.sprite = sprite;
        // The shadow reuses the same sprite, tinted semi-transparent black and tilted by a fixed
        // rotation.
        myShadow.color = new Color(0, 0, 0, 0.31764707f);

        myShadow.transform.localEulerAngles = new Vector3(70, 330, 0);
    }
    public bool isActiveObject()
    {
        return activated;
    }
}
