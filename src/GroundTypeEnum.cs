/// <summary>
/// What a ground object is made of.
/// </summary>
public enum GroundTypeEnum {
	Grass
}
