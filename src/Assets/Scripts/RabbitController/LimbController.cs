/*
 * Finds tree limbs near a position by scanning the limbBase and limbEnd transform arrays for the
 * nearest point, or picks a limb at random. atEnd tells whether a position is nearer the end than
 * the base of the limb whose base is closest.
 */
using UnityEngine;

public class LimbController : MonoBehaviour {

    public Transform baseOfTree;
    public Transform[] limbBase;
    public Transform[] limbEnd;

    public int getLimbId()
    {
        // Integer Range excludes the max, so any valid limb index.
        return Random.Range(0, limbBase.Length);
    }

    public int getLimbId(bool atEnd, Vector3 position)
    {
        if (atEnd)
        {
            return getClosestToPositionEnd(position);
        }
        return getClosestToPositionBase(position);
    }

    public bool atEnd(Vector3 position)
    {
        // Both distances are measured on the limb whose base is nearest; a tie counts as at the
        // base.
        int limbId = getClosestToPositionBase(position);
        int limbIdEnd = getClosestToPositionEnd(position);
        if (Vector3.Distance(position, limbBase[limbId].transform.position) <= Vector3.Distance(position, limbEnd[limbId].transform.position))
        {
            return false;
        }
        return true;
    }

    public int getClosestToPositionBase(Vector3 position)
    {
        // Linear scan; strict < keeps the first of equal distances, and an empty array returns 0.
        float dist = float.PositiveInfinity;
        int index = 0;
        for (int i = 0; i < limbBase.Length; i++)
        {
            if (Vector3.Distance(limbBase[i].transform.position, position) < dist)
            {
                dist = Vector3.Distance(limbBase[i].transform.position, position);
                index = i;
            }
        }
        return index;
    }

    public int getClosestToPositionEnd(Vector3 position)
    {
        float dist = float.PositiveInfinity;
        int index = 0;
        for (int i = 0; i < limbEnd.Length; i++)
        {
            if (Vector3.Distance(limbEnd[i].transform.position, position) < dist)
            {
                dist = Vector3.Distance(limbEnd[i].transform.position, position);
                index = i;
            }
        }
        return index;
    }
}
