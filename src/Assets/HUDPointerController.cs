using UnityEngine;

public class HUDPointerController : MonoBehaviour
{

    public Transform tracker;
    public Transform pointer;
    public SpriteRenderer pointerRenderer;
    /// <summary>
    /// Filled in from Camera.main on first use by both Update and getPosition, since the
    /// findTrackerPoint and findAngle methods read it without checking.
    /// </summary>
    private Camera cam;

    public float distanceShow = 10.0f;
    public float distanceSoft = 20.0f;
    public float distanceHidden = -1.0f;
    public float alphaMax = 0.5f;
    public float spacing = 0.1f;
    public float alphaMin = 0.1f;
    public float accuracyPoint = 70.0f;
    public float accuracyStep = 4.0f;


    /// <summary>
    /// Returns the camera position flattened onto the z = 0 plane, so distances and angles to the
    /// tracker are measured in 2D only.
    /// </summary>
    private Vector3 getPosition()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }
        Vector3 position = cam.transform.position;
        position.z = 0.0f;
        return position;
    }

    // Update is called once per frame
    void Update()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }

        float distance = Vector3.Distance(getPosition(), tracker.transform.position);
        float alpha = 0.0f;
        // A distanceHidden of -1 turns off the far cut-off; otherwise the pointer gets alpha 0 at
        // or beyond that distance.
        if (distance < distanceHidden || distanceHidden == -1.0f)
        {
            if (distance > distanceShow)
            {
                // Fades out as the tracker moves past distanceShow; with the defaults and distance
                // 20: (20 - 10) / 20 * 0.5 = 0.25, and at distance 40 it goes negative. Within
                // distanceShow alpha stays 0, so the pointer is hidden when the target is near.
                alpha = (distanceSoft - (distance - distanceShow)) / distanceSoft * alphaMax;
                if (alpha > alphaMax)
                {
                    alpha = alphaMax;
                }
                if (distanceHidden == -1.0f)
                {
                    // The minimum-alpha floor applies only when there is no far cut-off, so with
                    // defaults the distance-40 case shows at 0.1 instead of vanishing.
                    if (alpha < alphaMin)
                    {
                        alpha = alphaMin;
                    }
                }
            }
        }

        pointerRenderer.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        // Both this object's own SpriteRenderer and the pointer's renderer get the same alpha.
        GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, alpha);

        if (alpha > 0.0f)
        {
            // Visible
            transform.position = findTrackerPoint();
            float angle = findAngle();
            pointer.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    /// <summary>
    /// Intersects the infinite lines AB and CD, not segments, so callers must bound the result
    /// themselves; a z of -1 marks no answer, while real hits have z 0.
    /// </summary>
    public static Vector3 intersectPoint(float Ax, float Ay, float Bx, float By, float Cx, float Cy, float Dx, float Dy)
    {
        if ((Ax == Bx && Ay == By) || (Cx == Dx && Cy == Dy)) return new Vector3(-1.0f, -1.0f, -1.0f);

        // Moves A to the origin and then rotates so B lies on the positive x-axis, which makes the
        // crossing the point where CD reaches y = 0.
        Bx -= Ax; By -= Ay;
        Cx -= Ax; Cy -= Ay;
        Dx -= Ax; Dy -= Ay;

        float distAB = Mathf.Sqrt(Bx * Bx + By * By);

        float theCos = Bx / distAB;
        float theSin = By / distAB;
        float newX = Cx * theCos + Cy * theSin;
        Cy = Cy * theCos - Cx * theSin; Cx = newX;
        newX = Dx * theCos + Dy * theSin;
        Dy = Dy * theCos - Dx * theSin; Dx = newX;

        // Equal rotated y values mean CD is parallel to AB.
        if (Cy == Dy) return new Vector3(-1.0f, -1.0f, -1.0f);

        float ABpos = Dx + (Cx - Dx) * Dy / (Dy - Cy);

        return new Vector3(Ax + ABpos * theCos, Ay + ABpos * theSin, 0.0f);
    }

    /// <summary>
    /// Casts the line from camera to tracker against each edge of the viewport rectangle inset by
    /// spacing, and accepts an edge only if the hit lies within it and the tracker is on that side
    /// of the camera.
    /// </summary>
    public Vector3 findTrackerPoint()
    {
        Vector3 topLeft = cam.ViewportToWorldPoint(new Vector2(spacing, 1 - spacing));
        topLeft.z = 0;
        Vector3 topRight = cam.ViewportToWorldPoint(new Vector2(1 - spacing, 1 - spacing));
        topRight.z = 0;
        Vector3 bottomLeft = cam.ViewportToWorldPoint(new Vector2(spacing, spacing));
        bottomLeft.z = 0;
        Vector3 bottomRight = cam.ViewportToWorldPoint(new Vector2(1 - spacing, spacing));
        bottomRight.z = 0;

        Vector3 intersect = intersectPoint(topLeft.x, topLeft.y, topRight.x, topRight.y, getPosition().x, getPosition().y, tracker.transform.position.x, tracker.transform.position.y);
        if (intersect.z != -1.0f && intersect.x > topLeft.x && intersect.x < topRight.x)
        {
            if (getPosition().y < tracker.position.y)
            {
                return intersect;
            }
        }

        Vector3 intersect2 = intersectPoint(bottomLeft.x, bottomLeft.y, bottomRight.x, bottomRight.y, getPosition().x, getPosition().y, tracker.transform.position.x, tracker.transform.position.y);
        if (intersect2.z != -1.0f && intersect2.x > topLeft.x && intersect2.x < topRight.x)
        {
            if (getPosition().y >= tracker.position.y)
            {
                return intersect2;
            }
        }

        Vector3 intersect3 = intersectPoint(bottomLeft.x, bottomLeft.y, topLeft.x, topLeft.y, getPosition().x, getPosition().y, tracker.transform.position.x, tracker.transform.position.y);
        if (intersect3.z != -1.0f && intersect3.y > bottomLeft.y && intersect3.y < topLeft.y)
        {
            if (getPosition().x > tracker.position.x)
            {
                return intersect3;
            }
        }

        Vector3 intersect4 = intersectPoint(bottomRight.x, bottomRight.y, topRight.x, topRight.y, getPosition().x, getPosition().y, tracker.transform.position.x, tracker.transform.position.y);
        if (intersect4.z != -1.0f && intersect4.y > bottomRight.y && intersect4.y < topRight.y)
        {
            if (getPosition().x <= tracker.position.x)
            {
                return intersect4;
            }
        }

        // Fallback when no edge qualifies.
        return new Vector3(0, 0, -15.0f);
    }

    public float findAngle()
    {
        Vector2 dist = (v3To2(tracker.transform.position) - v3To2(getPosition())).normalized;
        // Gives the angle from vertical in degrees; the branches below map it to a z rotation
        // turning counterclockwise from up.
        float angle = Mathf.Atan(dist.x / dist.y) * 57.2957795f;

        if (getPosition().y > tracker.transform.position.y)
        {
            if (getPosition().x > tracker.transform.position.x)
            {
                angle = 90.0f + (90.0f - angle);
            }
            else
            {
                angle = 180.0f - angle;
            }
        }
        else
        {
            if (getPosition().x > tracker.transform.position.x)
            {
                angle = -angle;
            }
            else
            {
                // Example: tracker up-right gives atan 45, so 270 - 45 + 90 = 315, that is 45
                // degrees clockwise; straight right gives 90, hence 270.
                angle = 270.0f - angle + 90;

            }
        }

        return angle;
    }

    /// <summary>
    /// Drops z so the direction in findAngle ignores depth.
    /// </summary>
    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }
}
