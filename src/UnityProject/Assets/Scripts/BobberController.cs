/*
 * Drives a fishing bobber and its hook. translateBobber moves the bobber and leaves directional
 * lake ripples behind it once it has landed. hookController circles the hook until landing, then
 * sinks it below the bobber or pins it to a hooked fish's mouth. Fish struggle is tracked in
 * stressOnBobber, which rises while reeling and drains while slack is let out. landed is set only
 * at the end of performLandRipples, so landRipples must run before water ripples, hook sinking or
 * fish attacks can start.
 */
using UnityEngine;
using System.Collections;

public class BobberController : MonoBehaviour {

    public Sprite aboveWater;
    public Sprite underWater;

    public Transform lineConnectPoint;
    public Transform bobberSprite;

    private bool landed = false;

    private Vector3 lastRipple;

    public Transform hook;

    public Material underWaterLineMaterial;
    public Material aboveWaterLineMaterial;
    public Sprite underwaterHook;
    public Sprite hookAboveWater;

    public float landBobTotal = 0.3f;
    public float bobSpeed = 1.5f;
    public float rippleDistance = 0.1f;
    public float hookDistance = 0.4f;
    public float hookSpinSpeed = 1f;
    public float hookSinkSpeed = 0.1f;
    public float dragBehindSpeed = 0.7f;

    public bool hasBait = true;

    public FishController attackingFish;
    private bool fishOnHook = false;
    public bool hookSet = false;
    public PlayerController playerController;

    public float maxFightLength = 1f;
    public float loseWormChance = 0.5f;

    private bool isReeling = false;
    public float reelInSpeed = 1f;
    public float weightToTension = 1f;
    public float reelingInGainBack = 0.7f;
    public float slackOutGainBack = 1.3f;
    public float stressOnBobber = 0f;

    public bool outOfWater = false;

    void Start() {
        bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;
        StartCoroutine(hookController());
    }

    public void translateBobber(Vector3 dir, float amount) {
        translateBobber(dir, amount, onLand());
    }

    public void translateBobber(Vector3 dir, float amount, bool onLand) {
        transform.Translate(dir * amount);

        // A ripple is made after every rippleDistance of travel on water. Before landing,
        // lastRipple follows the bobber so the first distance is measured from the landing spot.
        if (landed && !onLand && Vector3.Distance(lastRipple,transform.position) > rippleDistance) {
            LakeController.instance.makeDirectionRipple(transform.position, transform.position - lastRipple);
            lastRipple = transform.position;
        }else if(!landed) {
            lastRipple = transform.position;
        }
        // The hook drifts opposite to the bobber's motion, but only while it is nearer than
        // hookDistance to the bobber.
        if (hook.localPosition.magnitude < hookDistance) {
            hook.localPosition -= (dir * (Time.deltaTime) * dragBehindSpeed);
        }
    }

    /// <summary>
    /// Returns true only once the bobber is on land. While time is slowed or paused, nothing moves
    /// and it returns false.
    /// </summary>
    public bool reelingIn(Vector3 towardsPoint) {
        if(Time.timeScale < 1)
            return false;
        isReeling = true;
        translateBobber((towardsPoint - transform.position).normalized, reelInSpeed * Time.deltaTime);
        if (!onLand()) {
            // Stress grows by tension times reelingInGainBack per second. For example, fishWeight
            // 2, weightToTension 1 and 0.7 give 1.4 per second.
            stressOnBobber += getFishTension() * reelingInGainBack* Time.deltaTime;
            return false;
        }
        return true;
    }

    public bool onLand() {
        // A zero-direction cast returns the colliders under the point. Any collider tagged Lake
        // means water; anything else, or nothing, counts as land.
        foreach (RaycastHit2D rch in Physics2D.RaycastAll(transform.position, Vector2.zero)) {
            if (rch.collider.transform.tag == "Lake") {
                return false;
            }
        }
        return true;
    }

    public void letSlackOut() {
        if (Time.timeScale < 1)
            return;
        isReeling = false;
        // Slack drains stress at the slackOutGainBack rate and clamps it at zero. Weight 2 gives
        // 2.6 per second.
        stressOnBobber -= getFishTension() * slackOutGainBack * Time.deltaTime;
        if (stressOnBobber < 0)
            stressOnBobber = 0;
    }

    /// <summary>
    /// Requires attackingFish to be set.
    /// </summary>
    public float getFishTension() {
        return attackingFish.fishWeight * weightToTension;
    }

    public bool canFishPull() {
        // isReeling is set by reelingIn and cleared only by letSlackOut.
        return !isReeling;
    }

    public void landRipples() {
        StartCoroutine(performLandRipples());
    }

    IEnumerator performLandRipples() {
        LakeController.instance.makeRipple(transform.position);
        bobberSprite.GetComponent<SpriteRenderer>().sprite = underWater;

        float startHeight = bobberSprite.transform.localPosition.y;

        float bobAmount = 0;
        // The bobber sinks landBobTotal, then rises back at bobSpeed units per second, so 0.3 at
        // 1.5 takes 0.2 s each way. The final assignment removes the last frame's overshoot.
        while (bobAmount < landBobTotal) {
            bobAmount += bobSpeed *  Time.deltaTime;
            bobberSprite.transform.localPosition = new Vector3(bobberSprite.transform.localPosition.x, startHeight - bobAmount, bobberSprite.transform.localPosition.z);
            yield return null;
        }
        while (bobAmount > 0) {
            bobAmount -= bobSpeed * Time.deltaTime;
            bobberSprite.transform.localPosition = new Vector3(bobberSprite.transform.localPosition.x, startHeight - bobAmount, bobberSprite.transform.localPosition.z);
            yield return null;
        }
        bobberSprite.transform.localPosition = new Vector3(bobberSprite.transform.localPosition.x, startHeight, bobberSprite.transform.localPosition.z);

        LakeController.instance.makeRipple(transform.position);
        bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;

        landed = true;
    }

    IEnumerator hookController() {
        // Before landing, the hook circles the bobber at radius hookDistance, turning
        // hookSpinSpeed radians per second from a random angle.
        float startAngle = Random.Range(0, (Mathf.PI * 2.0f));
        while (!landed) {
            startAngle +=  hookSpinSpeed * Time.deltaTime;
            hook.localPosition = new Vector3(Mathf.Cos(startAngle), Mathf.Sin(startAngle), 0) * hookDistance;
            yield return null;
        }
        LakeController.instance.makeRipple(hook.transform.position);
        hook.transform.GetComponent<LineRenderer>().material = underWaterLineMaterial;
        hook.transform.GetComponent<SpriteRenderer>().sprite = underwaterHook;
        
        // An angle of 1.5π puts the rest point straight below the bobber, at (0, -hookDistance).
        Vector3 lowPoint = new Vector3(Mathf.Cos((Mathf.PI * 1.5f)), Mathf.Sin((Mathf.PI * 1.5f)), 0) * hookDistance;
        Vector3 targetPoint = lowPoint;
        while (true) {
            if (attackingFish != null && fishOnHook) {
                hook.transform.position = attackingFish.mouth.transform.position;
            } else if (Vector3.Distance(hook.localPosition,targetPoint) > (hookSinkSpeed * Time.deltaTime) * 1.5f) {
                hook.localPosition += ((targetPoint - hook.localPosition).normalized * hookSinkSpeed * Time.deltaTime);
            }

            // Sprite and line material follow, every frame, whether the bobber is currently over
            // land.
            hook.GetComponent<SpriteRenderer>().sprite = (onLand()) ? hookAboveWater : underwaterHook;
            hook.transform.GetComponent<LineRenderer>().material = (onLand()) ? aboveWaterLineMaterial : underWaterLineMaterial;

            yield return null;
        }
    }

    public bool hasFishOn() {
        return attackingFish != null && fishOnHook;
    }

    public void fishOn() {
        LakeController.instance.makeRipple(transform.position);
        bobberSprite.GetComponent<SpriteRenderer>().sprite = underWater;
        fishOnHook = true;
        StartCoroutine(waitingForHookSet());
    }

    IEnumerator waitingForHookSet() {
        // The strike window lasts a random 0 to maxFightLength seconds. If setHook is not called
        // by then, the fish is lost.
        float fightEndAt = Time.time + Random.Range(0, maxFightLength);
        while (!hookSet && (Time.time < fightEndAt)) {
            yield return null;
        }
        if (!hookSet) {
            loseFish();
        }
    }

    public void setHook() {
        hookSet = true;
    }
    
    public bool didCatchFish() {
        return attackingFish != null && fishOnHook;
    }

    public void catchFish() {
        // Only the fish object is destroyed; attackingFish and the hook flags are left as they
        // are.
        Destroy(attackingFish.gameObject);
    }

    public void seeTrophy() {
        outOfWater = true;
        LakeController.instance.makeRipple(attackingFish.transform.position);
    }

    public bool hasBaitAndShouldFishAttack() {
        // A fish may attack only when none is attached, bait remains and the bobber has landed.
        return attackingFish == null && hasBait && landed;
    }

    public void loseFish() {
        Debug.Log("Lost The Fish!");
        // With loseWormChance 0.5, about half of the lost fish also take the bait.
        if (Random.value < loseWormChance) {
            hasBait = false;
        }
        stressOnBobber = 0;
        attackingFish = null;
        hookSet = false;
        fishOnHook = false;
        LakeController.instance.makeRipple(transform.position);
        bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;
    }

}
