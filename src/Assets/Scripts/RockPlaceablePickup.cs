/*
 * In summer, picking up this rock may spawn a worm at its position, gated by a random chance and a
 * cooldown of wormDiff seconds.
 */
using UnityEngine;

public class RockPlaceablePickup : PlaceablePickup
{
    public Transform worm;
    /// <summary>
    /// Starting at -100 lets the first summer pickup pass the cooldown check.
    /// </summary>
    private float lastWormSpawn = -100;
    public float spawnWormChance = 0.3f;
    public float wormDiff = 60;
    public override void onPickup()
    {
        base.onPickup();
        if (DayController.instance.season == SeasonObject.Season.Summer)
        {
            if (lastWormSpawn < Time.time - wormDiff && Random.value < spawnWormChance)
            {
                // Integer Random.Range excludes its upper bound, so this is 1.
                int worms = Random.Range(1, 2);
                for (int i = 0; i < worms; i++)
                {
                    Instantiate(worm, transform.position, Quaternion.identity);
                    lastWormSpawn = Time.time;
                }
            }
        }
    }
    public override void onDrop()
    {
        base.onDrop();
    }
}
