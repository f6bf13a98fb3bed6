/*
 * Sets the stamp's animal type before asking it to display.
 */
using UnityEngine;

public class PostcardModel : MonoBehaviour {

    public Stamp stamp;

    public void DisplayStamp(AnimalType animalType) {
        stamp.SetAnimalType(animalType);
        stamp.DisplayStamp();
    }    
}
