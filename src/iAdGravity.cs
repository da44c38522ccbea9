/// <summary>
/// Enumerates two vertical placements: top and bottom.
/// </summary>
public enum iAdGravity
{
	TOP,
	BOTTOM
}
