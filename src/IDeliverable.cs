/*
 * Base component for items delivered to animals: it holds the addressee and three events for the
 * delivery cinematic. The virtual hooks either do nothing or just raise their event. Subclasses
 * raise events through the protected Send methods, since a C# event can only be invoked from its
 * declaring class.
 */
using UnityEngine;

public class IDeliverable : MonoBehaviour
{
    private AnimalType _addressee;
    public delegate void IDeliverableEvent();
    public event IDeliverableEvent OnDeliverableInAnimalHand;
    public event IDeliverableEvent OnDeliverableDiscovered;
    public event IDeliverableEvent OnDeliverableInPandaHand;

    public AnimalType addressee
    {
        get { return _addressee; }
        set { _addressee = value; }
    }

    public virtual void DisplayStamp( AnimalType animalType )
    {

    }

    public virtual void RemoveLightProbe()
    {

    }

    public virtual void SetInCinematicPandaHand( PandaInCinematic pandaInCinematic, bool WithAnimation = false )
    {

    }
    /// <summary>
    /// Does nothing when no one has subscribed.
    /// </summary>
    protected void SendOnDeliverableInPandaHand()
    {
        if( OnDeliverableInPandaHand != null )
        {
            OnDeliverableInPandaHand();
        }
    }

    /// <summary>
    /// By default the item counts as in the animal's hand at once, and the event is raised
    /// immediately.
    /// </summary>
    public virtual void SetInCinematicAnimalHand( AnimalInCinematic animalInCinematic, bool WithAnimation = true )
    {
        SendOnDeliverableInAnimalHand();
    }
    protected void SendOnDeliverableInAnimalHand()
    {
        if( OnDeliverableInAnimalHand != null )
        {
            OnDeliverableInAnimalHand();
        }
    }

    public virtual void DiscoverDeliverable( AnimalInCinematic animalInCinematic, PandaInCinematic pandaInCinematic )
    {
        SendOnDeliverableDiscovered();
    }
    protected void SendOnDeliverableDiscovered()
    {
        if( OnDeliverableDiscovered != null )
        {
            OnDeliverableDiscovered();
        }
    }
}
