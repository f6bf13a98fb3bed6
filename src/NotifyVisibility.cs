/// <summary>
/// Raised by Vehicle when an obstacle comes within or goes out of its range.
/// </summary>
public delegate void NotifyVisibility();
