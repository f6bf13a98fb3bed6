using UnityEngine;

/// <summary>
/// The panda on the map (its object is tagged "Player"); animals look at its head point and
/// parcels go into its basket. Shaken by it, a tree drops its fruit over its head.
/// </summary>
public class ZenleTixPostman : IInteractable {
	public static ZenleTixPostman zenleTixPostman { get; private set; }

	public Basket basket;
	public Transform pandaHeadPoint;
	public Transform pandaPosition;

	/// <summary>
	/// The latest panda to wake is the one the map points at.
	/// </summary>
	void Awake() {
		zenleTixPostman = this;
	}

	void OnDestroy() {
		if (zenleTixPostman == this) {
			zenleTixPostman = null;
		}
	}

	public override void InteractTree(TreeInteraction tree) {
		tree.DropItemToPandaHead();
	}
}
