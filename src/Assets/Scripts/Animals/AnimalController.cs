/*
 * Static 2D movement helpers for animals. They pick random wander points around a centre shifted
 * to respect a horizontal tree line, test line of sight with 2D raycasts that ignore trigger
 * colliders, find a trap set for foxes, and search for a clear flee direction by turning 90
 * degrees at a time.
 */
using UnityEngine;

public class AnimalController
{
    public static bool shouldSimulate(Transform transform)
    {
        // Simulation is limited to animals within 30 world units of the player.
        return Vector3.Distance(HUDController.instance.player.transform.position, transform.transform.position) < 30f;
    }

    public static Vector2 getTargetPoint(Transform center, Transform you, float range)
    {
        return getTargetPoint(center.position, you, range);
    }

    public static Vector2 getTargetPoint(Vector3 center, Transform you, float range, float treeLine = float.PositiveInfinity, bool belowLine = true)
    {
        if (belowLine)
        {
            if (center.y + range > treeLine)
                center.y -= Mathf.Abs(center.y + range - treeLine);
        }
        else
        {
            if (center.y - range < treeLine)
                center.y += Mathf.Abs(center.y - range - treeLine);
        }

        // If a wall blocks the random point, the animal's own position is returned, so it stays
        // put.
        Vector2 targetPoint = v3To2(center) + Random.insideUnitCircle * range;

        if (canSee(you, targetPoint))
            return targetPoint;

        return you.transform.position;
    }

    /// <summary>
    /// Returns the first fox trap found within range of you's position, or null.
    /// </summary>
    public static TrapController getBaitedTrap(Vector3 center, Transform you, float range, float treeLine = float.PositiveInfinity, bool belowLine = true)
    {
        TrapController[] traps = GameObject.FindObjectsOfType<TrapController>();
        Debug.Log(traps.Length);
        foreach (TrapController t in traps)
        {
            Debug.Log(t.isSetFor(TrapController.TrapSetFor.Fox));
            if (t.isSetFor(TrapController.TrapSetFor.Fox) &&
                Vector3.Distance(t.transform.position, you.transform.position) < range)
                return t;
        }

        return null;
    }

    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    /// <summary>
    /// Only non-trigger colliders on the segment from you to the point block sight.
    /// </summary>
    public static bool canSee(Transform you, Vector2 point)
    {
        Vector2 dir = point - v3To2(you.transform.position);
        RaycastHit2D[] rayAll = Physics2D.RaycastAll((Vector2)you.transform.position, dir, Vector2.Distance(point, (Vector2)you.transform.position));

        for (int i = 0; i < rayAll.Length; i++)
        {
            if (!rayAll[i].collider.isTrigger)
                return false;
        }

        return true;
    }

    public static Vector3 getRunDirectionInDirection(Vector3 baseVelocity, Transform animal, float distance)
    {
        return getRunDirectionInDirection(baseVelocity, baseVelocity, animal, 0, distance);
    }

    /// <summary>
    /// Each blocked ray turns the direction 90 degrees by crossing it with +z and keeps its length:
    /// (1,0,0) becomes (0,-1,0), then (-1,0,0), then (0,1,0). After four blocked tries, times
    /// reaches 4 and -baseVelocity is returned.
    /// </summary>
    public static Vector3 getRunDirectionInDirection(Vector3 baseVelocity, Vector3 newVelocity, Transform animal, int times, float distance)
    {
        if (times == 4)
            return -baseVelocity;

        RaycastHit2D[] rayAll = Physics2D.RaycastAll((Vector2)animal.position, newVelocity.normalized, distance);

        // The ray colour shows which try this is: red, green, blue, then cyan.
        Debug.DrawRay(animal.position, newVelocity.normalized * distance, times == 0 ? Color.red : (times == 1 ? Color.green : (times == 2 ? Color.blue : Color.cyan)));

        for (int i = 0; i < rayAll.Length; i++)
        {
            if (!rayAll[i].collider.isTrigger)
            {
                // Get length
                float length = newVelocity.magnitude;

                // Increment times
                times++;

                // Rotate Direction
                Vector3 perp = Vector3.Cross(newVelocity.normalized, new Vector3(0, 0, 1)).normalized;

                return getRunDirectionInDirection(baseVelocity, perp * length, animal, times, distance);
            }
        }

        return newVelocity;
    }
}
