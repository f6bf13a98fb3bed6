/*
 * The first instance copies its layer mask into the static UnityInputDetectorBehaviour.mask during
 * Awake.
 */
using UnityEngine;

public class InputDetectorInitializer : MonoBehaviour
{
    public LayerMask inputDetectorMask;
    private static InputDetectorInitializer instance;

    void Awake()
    {
        // We don't need multiple instances of this script.
        if (instance == null)
        {
            instance = this;
            this.InitializeInputDetector();
        }
        else
        {
            // This removes only this component and leaves its GameObject in place, so a later copy
            // never overwrites the mask.
            Destroy(this);
        }
    }

    private void InitializeInputDetector()
    {
        UnityInputDetectorBehaviour.mask = this.inputDetectorMask;
    }
}
