/*
 * Swaps this object's renderer material for the serialized map material, doing nothing if either
 * is missing.
 */
using UnityEngine;

public class ChangeMaterialForMap : MonoBehaviour
{
    [SerializeField]
    private Material materialForMap;

    public void ChangeMaterial() {
        if (GetComponent<Renderer>() != null && materialForMap != null)
        {
            GetComponent<Renderer>().material = materialForMap;
        }
    }
}
