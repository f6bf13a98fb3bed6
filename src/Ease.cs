/// <summary>
/// Base of the easing curves EaseQuart, EaseQuint and EaseStrong, whose formulas are static.
/// </summary>
public abstract class Ease {
}
