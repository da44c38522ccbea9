/// <summary>
/// One release of the app: its version name and its place in the release order.
/// </summary>
public class TrackedBundleVersionInfo
{
    public readonly string version;
    public readonly int index;

    public TrackedBundleVersionInfo(string version, int index)
    {
        this.version = version;
        this.index = index;
    }
}
