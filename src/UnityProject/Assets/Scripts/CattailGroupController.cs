/*
 * Scatters up to totalCattails cattail copies inside a collider at Start and parents them to this
 * object. Each spot gets five random attempts.
 */
using UnityEngine;

public class CattailGroupController : MonoBehaviour {

    public int totalCattails = 5;
    public Transform cattailPrefab;
    public Collider2D coll;
	// Use this for initialization
	void Start () {
        spawnCattails();
	}

    public void spawnCattails() {
        for (int i = 0; i < totalCattails; i++) {
            Vector3 pos = getPositionInCollider();
            if(pos != Vector3.zero) {
                Transform t = Instantiate(cattailPrefab, pos, Quaternion.identity) as Transform;
                t.parent = transform;
            }
        }
    }

    public Vector3 getPositionInCollider() {
        for (int i = 0; i < 5; i++) {
            // Samples a disk around this object whose radius is the larger bounds extent.
            // OverlapPoint rejects samples outside the collider's actual shape.
            Vector2 pos = v3To2(transform.position + (Vector3)Random.insideUnitCircle * (coll.bounds.extents.x > coll.bounds.extents.y ? coll.bounds.extents.x : coll.bounds.extents.y));
            if (coll.OverlapPoint(pos))
                return pos;
        }
        // Vector3.zero marks failure and spawnCattails skips it, so fewer cattails may appear.
        return Vector3.zero;
    }

    public static Vector2 v3To2(Vector3 v3) {
        return new Vector2(v3.x, v3.y);
    }
}
