using UnityEngine;

/// <summary>
/// Base of the post-office scenes: set up, then started.
/// </summary>
public abstract class IPostmanScene : MonoBehaviour {
	public abstract void InitializeScene();

	public abstract void StartScene();

	public abstract SceneType GetSceneType();

	public abstract Camera GetCamera();
}
