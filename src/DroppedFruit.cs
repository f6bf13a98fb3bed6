using UnityEngine;

public class DroppedFruit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DestroyFruit()
    {
    
        LeanTweenParams lpar = new LeanTweenParams();
        lpar.onCompleteTarget = gameObject;
        lpar.onComplete = "OnTweenComplete";
        // Shrinks to zero in 0.5 s before the object is destroyed.
        LeanTween.scale(gameObject, Vector3.zero, 0.5f, lpar.ToHash());
    }

    void OnTweenComplete() {
        Destroy(gameObject);
    }
}
