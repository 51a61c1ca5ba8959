/*
 * Draws a path through a LineRenderer along a smoothed curve built from the positions array,
 * adding one vertex at a time. startDottedLines computes the curve, optionally reverses it, resets
 * the renderer and starts the makeLine coroutine. makeLine adds a vertex every perIncrement
 * seconds and clears traveling when it finishes. Start shows only the first position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateDottedLine : MonoBehaviour {

    public LineRenderer lineRenderer;
    public int sortingOrder;

    public Vector3[] positions;

    public float smooth = 20;
    public float dotAmount = 3;

    public float perIncrement = 0.05f;

    

    public bool traveling = false;

	// Use this for initialization
	void Start () {

        lineRenderer.sortingLayerName = "Menu";
        lineRenderer.sortingOrder = sortingOrder;
        lineRenderer.SetVertexCount(1);
        // Needs at least one position.
        lineRenderer.SetPosition(0, this.positions[0]);
       

	}
	
    public void startDottedLines(bool forward, float percentWay)
    {
        this.traveling = true;
        Vector3[] p = MakeSmoothCurve(this.positions, this.smooth);
        Debug.Log(p.Length);
        Vector3[] re = new Vector3[p.Length];
        if (forward)
        {
            for (int i = 0; i < re.Length; i++)
            {
                re[i] = p[i];
            }
        }
        else
        {
            for (int i = 0; i < re.Length; i++)
            {
                re[i] = p[re.Length - 1 - i];
            }
        }

        lineRenderer.SetVertexCount(1);
        lineRenderer.SetPosition(0, re[0]);

        StartCoroutine(this.makeLine(re, percentWay));

    }

    IEnumerator makeLine(Vector3[] pos, float percentWay)
    {
        int index = 1;
        // Only part of the curve is drawn: 60 points with percentWay 0.5 gives toIndex 30, ending
        // with 30 vertices.
        int toIndex = Mathf.FloorToInt(pos.Length * percentWay);
        float distance = 0;
        while (index < toIndex)
        {
            distance += Vector3.Distance(pos[index], pos[index - 1]);
            // The texture scale grows with the drawn length divided by dotAmount, so the texture
            // repeats in proportion to the length drawn.
            lineRenderer.material.mainTextureScale = new Vector2(distance/dotAmount, 1);
            lineRenderer.SetVertexCount(index + 1);
            lineRenderer.SetPosition(index, pos[index]);
            index++;
            yield return new WaitForSeconds(this.perIncrement);

        }
        this.traveling = false;

    }

    /// <summary>
    /// Samples one Bezier curve that uses every input point as a control point, by repeated linear
    /// interpolation. The curve passes through the first and last points only. With 3 points and
    /// smoothness 20, curvedLength is 59, and 60 samples are taken at t = i/59.
    /// </summary>
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {
        
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        if (smoothness < 1.0f) smoothness = 1.0f;

        pointsLength = arrayToCurve.Length;

        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++)
        {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // The control points are copied afresh for each sample because the interpolation
            // overwrites them in place.
            points = new List<Vector3>(arrayToCurve);

            for (int j = pointsLength - 1; j > 0; j--)
            {
                for (int i = 0; i < j; i++)
                {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }

        return (curvedPoints.ToArray());
    }
}
