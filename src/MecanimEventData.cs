/*
 * Component holding an array of event data entries and a lastEdit reference.
 */
using UnityEngine;

public class MecanimEventData : MonoBehaviour
{
	public MecanimEventDataEntry[] data;
    public Object lastEdit;
}
