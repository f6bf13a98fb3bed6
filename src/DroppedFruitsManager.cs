/*
 * Keeps the dropped fruits newest first and caps them at MaxFruits, telling the oldest to shrink
 * and destroy itself when the cap is passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroppedFruitsManager : MonoBehaviour {

	public static DroppedFruitsManager droppedFruitsManager { get; private set; }

	List<DroppedFruit> fruits;

	const int MaxFruits = 50;

	void Awake () {
		if (droppedFruitsManager == null){
			droppedFruitsManager = this;
		}
		else {
			// Destroys only this duplicate component, not its game object.
			Destroy(this);
		}
	}

	void OnDestroy() {
		if (droppedFruitsManager == this) {
			fruits.Clear();
			droppedFruitsManager = null;
		}
	}

	// Use this for initialization
	void Start () {
		if( fruits == null )
		{	
			fruits = new List<DroppedFruit>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddFruit(DroppedFruit fruit) {
		// With 50 held, the 51st goes to index 0 and the fruit then at index 50 is removed.
		fruits.Insert(0, fruit);
		if(fruits.Count > MaxFruits) {
			DroppedFruit f = fruits[fruits.Count - 1];
			fruits.RemoveAt(fruits.Count - 1);
			f.DestroyFruit();
		}
	}
}
