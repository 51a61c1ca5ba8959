/*
 * Simulates a fish in a lake using one endless coroutine. The fish roams to random points inside
 * lakeCollider and pauses. When a baited hook comes near, it claims the hook's BobberController by
 * setting attackingFish, swims to the hook and calls fishOn. It then fights until the bobber's
 * attackingFish no longer points at it. Update turns the fish to face its velocity and shows it
 * only inside the lake in summer. The fight loop also swaps the sprite between above-water and
 * underwater forms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishController : SeasonObject
{
    public Collider2D lakeCollider;
    public float fishRange = 5;
    public float buffer = 0.05f;
    public float fishSpeed = 3;
    public float fishWaitTime = 4;
    public Transform mouth;
    public float hookInterestRadius = 0.6f;
    bool onHook = false;

    public float fishAttackSpeed = 6;
    public float averageFishWeight = 5;
    public Vector2 fishWeightBetween;
    public float fishWeight;

    public Sprite[] aboveWaterFishSprite;
    public Sprite underWaterFishSprite;

    // Use this for initialization
    void Start()
    {
        // Size scales with weight. Example: weight 7.5 with averageFishWeight 5 gives a uniform
        // scale of 1.5.
        fishWeight = Random.Range(fishWeightBetween.x,fishWeightBetween.y);
        transform.localScale = new Vector3(fishWeight/averageFishWeight, fishWeight/averageFishWeight, fishWeight/averageFishWeight);
        StartCoroutine(fishMovement());
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 fishMove = GetComponent<Rigidbody2D>().velocity;
        if (onHook)
        {
            // When the fish cannot pull, the fight loop drives it toward the player, so the
            // direction is flipped to keep it facing away from the lure.
            fishMove = -fishMove;
        }
        // A zero velocity would give a meaningless angle, so the last rotation is kept instead.
        if (fishMove.magnitude > 0)
        {
            float angle = Mathf.Atan2(fishMove.y, fishMove.x) * Mathf.Rad2Deg;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = q;
        }

        // This runs every frame, so it overrides whatever setSeasonSprite last set.
        showHide(lakeCollider.OverlapPoint(new Vector2(transform.position.x, transform.position.y)) && DayController.instance.season == Season.Summer);
    }


    IEnumerator fishMovement()
    {
        while (true)
        {
            // The fish sits idle while AnimalController.shouldSimulate says it should not be
            // simulated.
            while (!AnimalController.shouldSimulate(transform))
            {
                yield return null;
            }
            onHook = false;
            BobberController bobberNear = null;
            Vector2 targetPoint = v3To2(getPosition());
            while (Vector2.Distance(targetPoint, transform.position) > buffer && bobberNear == null)
            {
                GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized * fishSpeed;
                bobberNear = getBobberNear();
                yield return null;
            }
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // fishWaitTime is a float, so this picks a float pause between 1 and fishWaitTime
            // seconds.
            float pauseTime = Time.time + Random.Range(1, fishWaitTime);
            while (pauseTime > Time.time && bobberNear == null)
            {
                bobberNear = getBobberNear();
                yield return null;
            }
            // A bobber that another fish already holds is ignored; setting attackingFish below
            // reserves it for this fish.
            if (bobberNear != null && bobberNear.attackingFish == null)
            {
                {
                    Debug.Log("Attack Bobber");
                    bool attacking = true;
                    bobberNear.attackingFish = this;

                    //Attack loop!
                    while (attacking && bobberNear != null && Vector2.Distance(v3To2(bobberNear.hook.transform.position), v3To2(transform.position)) > 0.05f)
                    {
                        GetComponent<Rigidbody2D>().velocity = (v3To2(bobberNear.hook.transform.position - transform.position)).normalized * fishAttackSpeed;
                        yield return null;
                    }
                    // A destroyed bobber compares equal to null under Unity, which ends the attack
                    // without a fight.
                    if (bobberNear != null)
                    {
                        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        bobberNear.fishOn();

                        //Fight loop! Attack but fight players!
                        while (bobberNear.attackingFish == this)
                        {
                            onHook = !bobberNear.canFishPull();

                            // This is the unit direction from the player's cast point out to the
                            // bobber, which is the direction the fish pulls.
                            Vector3 awayFromLure = (bobberNear.transform.position - bobberNear.playerController.getCastPoint(bobberNear.stressOnBobber)).normalized;
                            // A zero-direction ray just ahead of the mouth acts as a point test
                            // for whether a "Lake"-tagged collider is there.
                            RaycastHit2D[] hits = Physics2D.RaycastAll(mouth.transform.position + awayFromLure * 0.1f, Vector2.zero);
                            bool inLake = false;
                            for (int i = 0; i < hits.Length; ++i)
                            {
                                if (hits[i].collider.transform.tag == "Lake")
                                {
                                    inLake = true;
                                }
                            }
                            if (bobberNear.canFishPull())
                            {
                                GetComponent<Rigidbody2D>().velocity = inLake ? awayFromLure * fishSpeed : Vector3.zero;
                            }
                            else
                            {
                                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                            }
                            // The line counts as taut once the bobber is more than hookDistance
                            // from the hook. The fish then either drags the bobber outward or is
                            // pulled back toward the player at fishSpeed.
                            if (Vector2.Distance(v3To2(bobberNear.transform.position), v3To2(bobberNear.hook.transform.position)) > bobberNear.hookDistance)
                            {
                                if (bobberNear.canFishPull())
                                {
                                    bobberNear.translateBobber(awayFromLure, fishSpeed * Time.deltaTime);
                                }
                                else
                                {
                                    GetComponent<Rigidbody2D>().velocity = -awayFromLure * fishSpeed;
                                }
                            }
                            if (!inLake || bobberNear.outOfWater)
                            {
                                // RoundToInt(Time.time * 4) changes every quarter second, so the
                                // two above-water sprites alternate like flapping.
                                affectedSprites[0].sprite = aboveWaterFishSprite[Mathf.RoundToInt(Time.time * 4) % 2 == 0 ? 0 : 1];
                                affectedSprites[0].color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                affectedSprites[0].sprite = underWaterFishSprite;
                                affectedSprites[0].color = new Color(1, 1, 1, 0.5f);
                            }
                            yield return null;
                        }
                        onHook = false;
                        // The fish flees only when the bobber has been released; it heads for a
                        // lake point up to twice fishRange away at attack speed.
                        if (bobberNear.attackingFish == null)
                        {
                            targetPoint = v3To2(getPosition(fishRange * 2));
                            while (Vector2.Distance(targetPoint, transform.position) > buffer)
                            {
                                GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized * fishAttackSpeed;
                                yield return null;
                            }
                        }
                    }
                }
            }
            yield return null;
        }
    }

    public BobberController getBobberNear()
    {
        // The method returns the first "Hook" collider in the radius whose parent bobber has bait
        // and should be attacked, or null otherwise.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, hookInterestRadius);

        for (int i = 0; i < colliders.Length; ++i)
        {
            if (colliders[i].transform.tag == "Hook")
            {
                BobberController bobberNear = colliders[i].transform.parent.GetComponent<BobberController>();
                if (bobberNear.hasBaitAndShouldFishAttack())
                {
                    return bobberNear;
                }
            }
        }
        return null;
    }

    public Vector2 getPosition()
    {
        return getPosition(fishRange);
    }

    /// <summary>
    /// If five random points inside the circle all miss the lake, the current position is returned,
    /// so the roam loop ends at once.
    /// </summary>
    public Vector2 getPosition(float distance)
    {
        //Only try 5 times before hand
        for (int i = 0; i < 5; ++i)
        {
            Vector2 target = v3To2(transform.position) + Random.insideUnitCircle * distance;
            if (lakeCollider.OverlapPoint(target))
            {
                return target;
            }
        }
        return transform.position;
    }

    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    /// <summary>
    /// Seasons other than Summer and Winter leave visibility unchanged.
    /// </summary>
    public override void setSeasonSprite(Season season)
    {
        switch (season)
        {
            case Season.Summer:
                {
                    showHide(true);
                    break;
                }
            case Season.Winter:
                {
                    showHide(false);
                    break;
                }
        }
    }

    public void showHide(bool enabled)
    {
        for (int i = 0; i < affectedSprites.Length; ++i)
        {
            affectedSprites[i].enabled = enabled;
        }
    }
}
