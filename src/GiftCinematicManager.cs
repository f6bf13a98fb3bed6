/*
 * Stores, for each animal type, where a gift sits in that animal's cinematic: position, scale and
 * Euler angles, kept in serializable holders. Setup rebuilds the list with one holder per
 * AnimalType value. The getters and the setter find a holder by a linear search on its type and
 * return or change the first or every match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GiftCinematicManager : MonoBehaviour {

    public List<GiftCinematicPositionHolder> giftPositionHolders = new List<GiftCinematicPositionHolder>();

    public int GiftCount
    {
        get
        {
            return giftPositionHolders.Count;
        }
    }
    public void Setup()
    {
        giftPositionHolders.Clear();
        // Casts each index from 0 to the enum's member count minus one to AnimalType. Holders line
        // up with the members only when they are numbered from zero without gaps. Clearing first
        // discards every stored value.
        for (int i = 0; i < Enum.GetValues(typeof(AnimalType)).Length; ++i)
        {
            GiftCinematicPositionHolder holder = new GiftCinematicPositionHolder();
            holder.Setup(i);
            giftPositionHolders.Add(holder);
        }
    }

    public Vector3 GetGiftCinematicPos(AnimalType type)
    {
        for (int i = 0; i < giftPositionHolders.Count; ++i)
        {
            if (giftPositionHolders[i].animalType == type)
                return giftPositionHolders[i].position;
        }
        // A type with no holder gives the zero vector.
        return new Vector3();
    }

    public Vector3 GetGiftEulerAngles(AnimalType type)
    {
        for (int i = 0; i < giftPositionHolders.Count; ++i)
        {
            if (giftPositionHolders[i].animalType == type)
                return giftPositionHolders[i].eulerAngles;
        }
        return new Vector3();
    }

    public Vector3 GetGiftScale(AnimalType type)
    {
        for (int i = 0; i < giftPositionHolders.Count; ++i)
        {
            if (giftPositionHolders[i].animalType == type)
            {
                // A zero scale counts as unset and yields unit scale. A type with no holder still
                // yields zero.
                if(giftPositionHolders[i].scale != Vector3.zero)
                {
                    return giftPositionHolders[i].scale;
                }
                else
                {
                    return Vector3.one;
                }
            }
        }
        return new Vector3();
    }

    public void SetPositionForCinematic(AnimalType type, Vector3 pos, Vector3 scale, Vector3 eulerAngles)
    {
        // Updates every holder with this type and does nothing if none matches.
        for (int i = 0; i < giftPositionHolders.Count; ++i)
        {
            if (giftPositionHolders[i].animalType == type)
            {
                giftPositionHolders[i].position = pos;
                giftPositionHolders[i].scale = scale;
                giftPositionHolders[i].eulerAngles = eulerAngles;
            }
        }
    }
}

[System.Serializable]
[ExecuteInEditMode]
public class GiftCinematicPositionHolder
{
    [SerializeField, HideInInspector]
    public string AnimalName;
    [SerializeField, HideInInspector]
    public AnimalType animalType;
    [SerializeField]
    public Vector3 position = Vector3.zero;
    [SerializeField]
    public Vector3 scale = Vector3.one;
    [SerializeField]
    public Vector3 eulerAngles = Vector3.zero;

    /// <summary>
    /// Sets the type from a raw enum index and stores its name alongside it.
    /// </summary>
    public void Setup(int id)
    {
        animalType = (AnimalType)id;
        AnimalName = animalType.ToString();
    }
}
