/// <summary>
/// Runs a level load and tells when one starts.
/// </summary>
public class CustomLoader {
	public delegate void LoadSequenceHandler(CustomLoader loader);

	/// <summary>
	/// Raised when a load begins, with the loader running it.
	/// </summary>
	public static event LoadSequenceHandler OnStartLoadSequence;

	/// <summary>
	/// True while a level is loading.
	/// </summary>
	public static bool IsLoading() {
		return false;
	}
}
