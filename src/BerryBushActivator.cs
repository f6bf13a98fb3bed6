/*
 * Enables the sibling BerryBushInteraction only while activated; the interaction is fetched and
 * initialised by whichever toggle comes first, which is the deactivation from the base Start.
 */
using UnityEngine;


public class BerryBushActivator : ActivableObject
{

    BerryBushInteraction berryBushInteraction;

    bool initialized;

    void Init()
    {
        if (!initialized)
        {
            berryBushInteraction = GetComponent<BerryBushInteraction>();
            berryBushInteraction.Init();
            initialized = true;
        }
    }

    public override void ActivateObject()
    {
        Init();
        base.ActivateObject();
        berryBushInteraction.enabled = true;
    }

    public override void DeactivateObject()
    {
        Init();
        base.DeactivateObject();
        berryBushInteraction.enabled = false;
    }
}
