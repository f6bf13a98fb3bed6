/*
 * Disables both LookObjects in Awake so Unity calls neither's own Start or LateUpdate, then drives
 * them itself, body before head.
 */
using UnityEngine;

public class HumanoidLookObjectManager : MonoBehaviour
{
    public LookObject body;
    public LookObject head;

    void Awake()
    {
        body.enabled = false;
        head.enabled = false;
    }

    void Start()
    {
        body.ManualStart();
        head.ManualStart();
    }

    void LateUpdate()
    {
        body.ManualLateUpdate();
        head.ManualLateUpdate();
    }
}
