// Replacement for the Mecanim event system's manager (written from its callers; not the plug-in's code).

/// <summary>
/// Holds the event data the emitters read.
/// </summary>
public class MecanimEventManager {
	internal static MecanimEventData[] dataSources = new MecanimEventData[0];

	public static void SetEventDataSource(MecanimEventData dataSource) {
		dataSources = new[] { dataSource };
	}

	public static void SetEventDataSource(MecanimEventData[] dataSources) {
		MecanimEventManager.dataSources = dataSources;
	}
}
