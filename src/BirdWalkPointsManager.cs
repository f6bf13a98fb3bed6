/*
 * Hands out a walk point chosen by RandomList from this object's descendants that carry a
 * BirdWalkPoint, building the list on the first request.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdWalkPointsManager : MonoBehaviour
{
    List<Transform> walkPoints;
    bool initialized;

    RandomList<Transform> randomPointsList;

    public Transform GetRandomWalkPoint()
    {
        if (!initialized)
            Initialize();

        return randomPointsList.GetAny();
    }

    void Initialize()
    {
        walkPoints = GetWalkPoints();
        randomPointsList = new RandomList<Transform>(walkPoints);
        initialized = true;
    }

    List<Transform> GetWalkPoints()
    {
        // The result includes this transform itself and skips inactive children; hierarchy changes
        // after the list is built are not seen.
        Transform[] allChildren = transform.GetComponentsInChildren<Transform>();
        var walkPointList = new List<Transform>(allChildren);
        // Only the descendants marked with BirdWalkPoint are walk points.
        walkPointList.RemoveAll(point => point.GetComponent<BirdWalkPoint>() == null);
        return walkPointList;
    }
}
