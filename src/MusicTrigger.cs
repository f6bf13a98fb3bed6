/*
 * Marks an invisible music zone by hiding its own and its children's renderers and making its
 * collider a trigger, so MusicPlayer's OnTriggerEnter picks up its type.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour {
    [SerializeField]
    MusicType type;

    public MusicType Type { get { return type;} }

    void Start() {
        foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
            r.enabled = false;
        }

        if(GetComponent<Collider>() != null) {
            GetComponent<Collider>().isTrigger = true;
        }
    }
}
