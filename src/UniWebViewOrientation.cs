/// <summary>
/// Enumerates two orientations: portrait and landscape.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}
