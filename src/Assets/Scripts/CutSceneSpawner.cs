/*
 * Runs a timed intro cut scene. Each frame Update may take a CutSceneObject from
 * CutSceneObject.getCutSceneObject, start it at a random x in [-10, 10) with a random sprite, and
 * parent it under this object. It also spawns the cabin sprite once, at x 0, and fades out into
 * the "Woodland" level. startCutScene must be called to set startTime and start the cloud and
 * mountain animators. Until then startTime is infinity, so the cabin and fade checks stay false,
 * but the rate-based spawning still runs.
 */
using UnityEngine;
using System.Collections;

public class CutSceneSpawner : MonoBehaviour
{
    float lastSpawnTime = 0;
    public float spawnRate = 1;
    public Sprite[] sprites;
    public AnimationCurve scaleCurve;
    public AnimationCurve ySpeedCurve;
    public float xRate;
    /// <summary>
    /// Infinity makes every "now - startTime" difference negative infinity, which keeps all timed
    /// checks false before startCutScene.
    /// </summary>
    private float startTime = Mathf.Infinity;
    private float lastTime = 0;

    public CutSceneStraightAnimator cutSceneCloud;
    public CutSceneStraightAnimator cutSceneMountain;

    public Sprite cabinSprite;
    public float spawnCabinAtTime;
    bool spawnedCabin;

    bool faded = false;

    public static CutSceneSpawner instance;
    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // After getTime freezes, this can pass at most once more, because lastSpawnTime then
        // equals the frozen time.
        if (getTime() - lastSpawnTime > spawnRate)
        {
            lastSpawnTime = getTime();

            CutSceneObject obj = CutSceneObject.getCutSceneObject();
            obj.activeObject(Random.Range(-10f, 10f), 0, getRandomObjSprite(), scaleCurve, ySpeedCurve, xRate);
            obj.transform.SetParent(this.transform);
        }

        if (!spawnedCabin)
        {
            // getTime stops advancing 10 seconds after start, so a spawnCabinAtTime of about 10 or
            // more is never reached.
            if (getTime() - startTime > spawnCabinAtTime) {
                spawnedCabin = true;
                CutSceneObject obj = CutSceneObject.getCutSceneObject();
                obj.activeObject(0, 0, cabinSprite, scaleCurve, ySpeedCurve, 0);
                obj.transform.SetParent(this.transform);
            }
        }

        // This reads Time.time directly because getTime stops at the 10-second mark and could
        // never get past 14.
        if (Time.time - startTime > 14&&!faded)
        {
            faded = true;
            Debug.Log("Fade And Start Next");
            TitleScreenBlackScreenFade.fadeOut(StartFirstLevel);
        }

    }

    public void StartFirstLevel(bool b)
    {
        Debug.Log("Start Next!");
        GoogleAnalytics.logScreen("New Game");
        OMOPlayerPrefs.SetInt("Load", 0);

        StartCoroutine(loadLevel("Woodland"));
    }

    private IEnumerator loadLevel(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);

        yield return async;

        Debug.Log("Loading complete");
    }

    public Sprite getRandomObjSprite()
    {
        return sprites[Random.Range(0, sprites.Length)];
    }

    public float getTime()
    {
        // Example: with startTime 5, at Time.time 16 the difference is 11, so the value stored at
        // the last call made before 15 is returned.
        if (Time.time - startTime > 10)
        {
            return lastTime;
        }
        lastTime = Time.time;
        return lastTime;
    }

    public void startCutScene()
    {
        startTime = Time.time;
        cutSceneCloud.startAnimating();
        cutSceneMountain.startAnimating();
    }


}
