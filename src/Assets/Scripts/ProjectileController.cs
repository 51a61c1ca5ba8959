/*
 * Fires a projectile in a straight line toward aimAt's position at start, rotating the sprite to
 * match its velocity. Each frame it damages every HealthController it overlaps; a hit, or passing
 * the target on either axis, destroys the aimAt object and the projectile. It leaves droppedItem
 * on the ground unless destoryOnHit is set or a damaged target reported death.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {

    public Transform aimAt;
    public float speed = 5;
    public Vector2 velocity;
    public float buffer = 0.05f;
    public float damage = 1;
    public bool destoryOnHit;
    public InventoryItem droppedItem;
    public Renderer objectRenderer;

    void Start()
    {
        // Direction is fixed once from the start positions; aimAt must be assigned before Start.
        velocity = (v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized;
        GetComponent<Rigidbody2D>().velocity = velocity * speed;
        Vector2 diff = GetComponent<Rigidbody2D>().velocity;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        transform.rotation = rotation;
        // Depth sort by height, e.g. y = 1.4 gives order -14 so lower objects draw in front.
        objectRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y*-10);
    }

    void Update()
    {
        objectRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
        // Overlap radius is half the collider's bounds width.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, GetComponent<Collider2D>().bounds.extents.x);
        bool hit = false;
        bool hitDied = false;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<HealthController>() != null)
            {
                // OR-accumulates, so any one doDamage returning true marks the hit as a death.
                hitDied |= colliders[i].GetComponent<HealthController>().doDamage(damage, droppedItem.item);
                hit = true;
            }
        }
        // Counts as a hit once the projectile passes the target in the direction it travels, e.g.
        // moving right with x beyond the target's x.
        if (((velocity.x > 0) && transform.position.x > aimAt.transform.position.x) || ((velocity.x < 0) && transform.position.x < aimAt.transform.position.x))
        {
            hit = true;
        }
        if (((velocity.y > 0) && transform.position.y > aimAt.transform.position.y) || ((velocity.y < 0) && transform.position.y < aimAt.transform.position.y))
        {
            hit = true;
        }
        if (hit)
        {
            // The aimAt object is destroyed on every hit, not only when the projectile reaches it.
            Destroy(aimAt.gameObject);
            if (!destoryOnHit && !hitDied)
            {
                Transform newObject = HUDController.instance.createDroppedItem(droppedItem, transform.position, true, true);
                // The dropped item's sprite keeps the projectile's angle.
                newObject.GetComponent<InventoryItemIndex>().spriteTransform.rotation = transform.rotation;
            }
            Destroy(gameObject);
        }
        // Realigns the sprite with the current physics velocity each frame.
        Vector2 diff = GetComponent<Rigidbody2D>().velocity;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        transform.rotation = rotation;
    }

    /// <summary>
    /// Drops z for 2D math.
    /// </summary>
    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }
}
