// Replacement for the Mecanim event system's manager (written from its callers; not the plug-in's code).

/// <summary>
/// Holds the event data the emitters read.
/// </summary>
public class MecanimEventManager {
	public static void SetEventDataSource(MecanimEventData dataSource) {
	}

	public static void SetEventDataSource(MecanimEventData[] dataSources) {
	}
}
