/*
 * Positions a gift by reparenting it and copying a pose from one of its own child marker objects,
 * one marker per place such as shelf, fillable box, map or cinematic box. Awake finds each marker
 * and the model once. The selection events are raised by outside calls to GiftSelected and
 * GiftUnselected.
 */
using UnityEngine;

public class ParcelGift : MonoBehaviour {

    public ReactionType reactionType;
    ParcelGiftModel _parcelModel;

    GiftCinematicManager _giftCinematicManager;

    public GiftType giftType = GiftType.FishBowl;

    public ParcelGiftModel parcelGiftModel { get { return _parcelModel; } private set { _parcelModel = value; } }

    public TransformOnShelf transformOnShelf { get; private set; }

    public TransformInBox transformInBox { get; private set; }

    public TransformInFillableBox transformInFillableBox { get; private set; }

    public TransformInMap transformInMap { get; private set; }

    public TransformOutShelf transformOutShelf { get; private set; }

    public TransformInCinematicBox transformInCinematicBox { get; private set; }

    /// <summary>
    /// Read-only view of the cinematic manager found in Awake.
    /// </summary>
    public GiftCinematicManager giftCinematicManager { get { return _giftCinematicManager; } }

    /// <summary>
    /// GetComponentInChildren also checks this object and skips inactive children; a marker not
    /// found stays null and its Place method then throws.
    /// </summary>
    void Awake()
    {
        parcelGiftModel = GetComponentInChildren<ParcelGiftModel>();
        transformOnShelf = GetComponentInChildren<TransformOnShelf>();
        transformInBox = GetComponentInChildren<TransformInBox>();
        transformInFillableBox = GetComponentInChildren<TransformInFillableBox>();
        transformInMap = GetComponentInChildren<TransformInMap>();
        transformOutShelf = GetComponentInChildren<TransformOutShelf>();
        transformInCinematicBox = GetComponentInChildren<TransformInCinematicBox>();
        _giftCinematicManager = GetComponentInChildren<GiftCinematicManager>();
    }

    public void PlaceOnShelf(Transform shelfPosition)
    {
        // The marker's pose relative to the gift becomes the gift's pose relative to the new
        // parent; the local values set next replace whatever the reparenting kept.
        transform.parent = shelfPosition;
        transform.localPosition = transformOnShelf.transform.localPosition;
        transform.localRotation = transformOnShelf.transform.localRotation;
        transform.localScale = transformOnShelf.transform.localScale;
    }

    public void PlaceOutShelf(Transform outShelfPosition)
    {
        // Same steps as PlaceOnShelf with the out-of-shelf marker; the other Place methods differ
        // only in their marker.
        transform.parent = outShelfPosition;
        transform.localPosition = transformOutShelf.transform.localPosition;
        transform.localRotation = transformOutShelf.transform.localRotation;
        transform.localScale = transformOutShelf.transform.localScale;

    }

    public void PlaceInFillableBox(Transform inFillableBoxPosition)
    {
        transform.parent = inFillableBoxPosition;
        transform.localPosition = transformInFillableBox.transform.localPosition;
        transform.localRotation = transformInFillableBox.transform.localRotation;
        transform.localScale = transformInFillableBox.transform.localScale;
    }

    public void PlaceOnMap(Transform mapPosition)
    {
        transform.parent = mapPosition;
        transform.localPosition = transformInMap.transform.localPosition;
        transform.localRotation = transformInMap.transform.localRotation;
        transform.localScale = transformInMap.transform.localScale;
    }

    public void PlaceInCinematicBox(Transform cinematicBox)
    {
        transform.parent = cinematicBox;
        transform.localPosition = transformInCinematicBox.transform.localPosition;
        transform.localRotation = transformInCinematicBox.transform.localRotation;
        transform.localScale = transformInCinematicBox.transform.localScale;
    }

    public delegate void OnSelected();

    public event OnSelected OnSelectedEvent;

    public event OnSelected OnSelectedEventFinished;

    /// <summary>
    /// Raises OnSelectedEvent; the null check covers an event with no subscribers.
    /// </summary>
    public void GiftSelected()
    {
        if (OnSelectedEvent != null)
            OnSelectedEvent();
    }

    /// <summary>
    /// Unselection is reported through OnSelectedEventFinished.
    /// </summary>
    public void GiftUnselected()
    {
        if (OnSelectedEventFinished != null)
            OnSelectedEventFinished();
    }
}
