/*
 * Turns registered objects on and off by their distance to referenceObject, spreading the work
 * over frames. One coroutine repeats passes: it first moves newly registered objects into the main
 * list, then checks each one and calls ActivateObject or DeactivateObject only when its state must
 * change, yielding a frame after every activatedByFrame checks. The static methods reach the one
 * live instance and do nothing when there is none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivableObjectManager : MonoBehaviour {

    public static ActivableObjectManager activableObjectManager { get; private set; }

    public Transform referenceObject;

    List<ActivableObject> activableObjectsRegistered = new List<ActivableObject>();
    /// <summary>
    /// New registrations wait here until the top of the next pass, so the list being walked by
    /// index never grows mid-pass.
    /// </summary>
    List<ActivableObject> activableObjectsWaitingForRegistration = new List<ActivableObject>();

    /// <summary>
    /// Checks per frame; must be at least 1, as it is a modulus divisor. With 2 and ten objects, a
    /// pass spans about five frames.
    /// </summary>
    public int activatedByFrame = 2;

    void Awake()
    {
        if (activableObjectManager == null)
        {
            activableObjectManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (this == activableObjectManager)
        {
            activableObjectManager = null;
        }
    }

    void Start()
    {
        StartActivableObjectManager();
    }

    void StartActivableObjectManager()
    {
        StartCoroutine(DynamicallyActivateObjects());
    }

    void StopActivableObjectManager()
    {
        StopAllCoroutines();
    }

    IEnumerator DynamicallyActivateObjects()
    {
        // The counter is not reset between passes: with 3 objects and a batch of 2, a pass yields
        // after its 2nd object, and the next pass yields after its 1st.
        int index = 0;
        while (true)
        {
            yield return null;

            activableObjectsRegistered.AddRange(activableObjectsWaitingForRegistration);
            activableObjectsWaitingForRegistration.Clear();

            for (int i = 0; i < activableObjectsRegistered.Count; i++)
            {
                ActivableObject activableObject = activableObjectsRegistered[i];
                if (IsDistanceInferior(activableObject.transform.position, referenceObject.position, activableObject.activatingDistance))
                {
                    // State changes only on a transition, so overrides run once per crossing of
                    // the radius.
                    if (!activableObject.activated)
                    {
                        activableObject.ActivateObject();
                    }
                }
                else
                {
                    if (activableObject.activated)
                    {
                        activableObject.DeactivateObject();
                    }
                }

                index++;
                if (index % activatedByFrame == 0)
                {
                    index = 0;
                    yield return null;
                }
            }

        }
    }

    public static void RegisterActivableObject(ActivableObject activableObject)
    {
        // Unity's bool test on the instance; registrations made while no manager exists are
        // dropped.
        if (activableObjectManager)
        {
            activableObjectManager.activableObjectsWaitingForRegistration.Add(activableObject);
        }
    }

    public static void UnregisterActivableObject(ActivableObject activableObject)
    {
        if (activableObjectManager)
        {
            // The coroutine walks the list by index, so a removal while it waits skips at most one
            // object until the next pass.
            activableObjectManager.activableObjectsRegistered.Remove(activableObject);
            activableObjectManager.activableObjectsWaitingForRegistration.Remove(activableObject);
        }
    }

    public static void DeactivateEveryObjects()
    {
        if (activableObjectManager)
        {
            foreach (var activableObject in activableObjectManager.activableObjectsRegistered)
            {
                activableObject.DeactivateObject();
            }
            // Objects stay off until ActivateEveryObjects restarts the passes.
            activableObjectManager.StopActivableObjectManager();
        }
    }

    public static void ActivateEveryObjects()
    {
        if (activableObjectManager)
        {
            foreach (var activableObject in activableObjectManager.activableObjectsRegistered)
            {
                activableObject.ActivateObject();
            }
            // The restarted passes turn objects outside their radius off again.
            activableObjectManager.StartActivableObjectManager();
        }
    }

    static bool IsDistanceInferior(Vector3 a, Vector3 b, float distance)
    {
        // Squared lengths avoid a square root; the strict test means an object exactly at its
        // distance counts as out of range.
        return (a - b).sqrMagnitude < distance * distance;
    }
}
