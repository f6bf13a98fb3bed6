/*
 * Looks up the Animator on its own object when it starts.
 */
using UnityEngine;

public class CatMouse : MonoBehaviour
{
	private Animator animator;
	private void Start()
	{
		animator = GetComponent<Animator>();
	}
	private void Update()
	{
	}
}
