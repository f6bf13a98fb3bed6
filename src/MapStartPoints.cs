/*
 * Publishes this scene's three start transforms to MapManager's static fields in Awake, before
 * other objects' Start can read them.
 */
using UnityEngine;

public class MapStartPoints : MonoBehaviour {
    public Transform backPostofficePoint;
    public Transform fromPostofficePoint;
    public Transform resetPoint;

    void Awake() {
        MapManager.backPostofficePoint = backPostofficePoint;
        MapManager.fromPostofficePoint = fromPostofficePoint;
        MapManager.resetPoint = resetPoint;
    }
}
