using UnityEngine;

/// <summary>
/// Scrolls _DistortionDelta on both of the renderer's shared materials at distortionSpeed per
/// second and resets them on destroy.
/// </summary>
public class RiverShaderController : MonoBehaviour {

	Material riverDry;
	Material riverMeetsRoad;
	private float initialDistortionDelta;

	public float distortionSpeed = 12.9f;

	// Use this for initialization
	void Start () {
		// The renderer needs at least two shared materials.
		riverDry = GetComponent<Renderer>().sharedMaterials[0];
		riverMeetsRoad = GetComponent<Renderer>().sharedMaterials[1];
		// Only the first material's start value is kept, and OnDestroy writes it to both.
		initialDistortionDelta = riverDry.GetFloat("_DistortionDelta");
	}
	
	// Update is called once per frame
	void Update () {
		float newdistortiondelta = distortionSpeed * Time.timeSinceLevelLoad;
		if(newdistortiondelta > 1)
		{
			// At the default speed, 0.1 s gives 1.29, which wraps to 0.29.
			newdistortiondelta-= Mathf.Floor(newdistortiondelta);
		}
		riverDry.SetFloat("_DistortionDelta", newdistortiondelta);
		riverMeetsRoad.SetFloat("_DistortionDelta", newdistortiondelta);
	}
	
	void OnDestroy()
	{
		riverDry.SetFloat("_DistortionDelta", initialDistortionDelta);
		riverMeetsRoad.SetFloat("_DistortionDelta", initialDistortionDelta);
	}
}
