/// <summary>
/// The post-office scenes an IPostmanScene can be.
/// </summary>
public enum SceneType {
	LeavePostofficeScene
}
