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

        // Points are collected on first use, so children added later are not included.
        var answer = randomPointsList.GetAny();

	    return answer;
    }

    void Initialize()
    {
        walkPoints = GetWalkPoints();
        randomPointsList = new RandomList<Transform>(walkPoints);
        initialized = true;
    }

    List<Transform> GetWalkPoints()
    {
        // Includes the manager's own transform as well as every descendant.
        Transform[] allChildren = transform.GetComponentsInChildren<Transform>();
        var walkPointList = new List<Transform>(allChildren);
        return walkPointList;
    }
}
