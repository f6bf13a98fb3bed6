using UnityEngine;

/// <summary>
/// The map's start points, published by MapStartPoints in Awake.
/// </summary>
public class MapManager {
	public static Transform backPostofficePoint;
	public static Transform fromPostofficePoint;
	public static Transform resetPoint;
}
