/*
 * Swaps the main texture on this object's Renderer material between a low-resolution and a
 * high-resolution texture, starting with the low one in Start.
 */
using UnityEngine;

public class MipmapHelper : MonoBehaviour 
{
    public Texture2D lowResTexture;
    public Texture2D highResTexture;

	void Start ()
    {
        SwithToLowResTexture();
	}

    public void SwithToLowResTexture()
    {
        GetComponent<Renderer>().material.mainTexture = lowResTexture;
    }

    public void SwithToHighResTexture()
    {
        GetComponent<Renderer>().material.mainTexture = highResTexture;
    }
	
}
