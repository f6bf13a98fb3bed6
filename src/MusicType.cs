/// <summary>
/// Area music; each name is also the clip's name.
/// </summary>
public enum MusicType {
	Forest,
	Postoffice,
	Village
}
