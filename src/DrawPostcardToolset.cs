using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signet and crayons that slide in for drawing a postcard. They lie on the table as the scene
/// places them, and wait offTable away from there until they slide in.
/// </summary>
public class DrawPostcardToolset : MonoBehaviour {
	public static DrawPostcardToolset drawPostcardToolset;

	public Transform signet;
	public Transform[] crayons;
	public Vector3 offTable;

	const float slideTime = 0.5f;
	const float delayBetweenCrayons = 0.1f;

	readonly Dictionary<Transform, Vector3> onTable = new Dictionary<Transform, Vector3>();

	void Awake() {
		drawPostcardToolset = this;
		foreach (Transform tool in crayons) {
			PutOffTable(tool);
		}
		PutOffTable(signet);
	}

	void OnDestroy() {
		if (drawPostcardToolset == this) {
			drawPostcardToolset = null;
		}
	}

	void PutOffTable(Transform tool) {
		onTable[tool] = tool.localPosition;
		tool.localPosition += offTable;
	}

	public void StartSignetSlideInCoroutine() {
		StartCoroutine(SlideIn(new[] { signet }));
	}

	public void StartCrayonSlideInCoroutine() {
		StartCoroutine(SlideIn(crayons));
	}

	/// <summary>
	/// The tools slide to their places one after another.
	/// </summary>
	IEnumerator SlideIn(Transform[] tools) {
		LeanTweenParams pars = new LeanTweenParams();
		pars.easeType = LeanTweenType.easeOutBack;
		foreach (Transform tool in tools) {
			LeanTween.moveLocal(tool.gameObject, onTable[tool], slideTime, pars.ToHash());
			yield return new WaitForSeconds(delayBetweenCrayons);
		}
	}
}
