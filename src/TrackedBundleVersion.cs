/*
 * Keeps a fixed list of version records, each pairing a version string with an integer, plus a
 * separate current record. Each new instance fills its history with every record in ascending
 * order and ends it with current, so all instances start with identical lists.
 */
using System.Collections;

public class TrackedBundleVersion
{
    public static readonly string bundleIdentifier = "com.lanlador.mahjongv2";

    /// <summary>
    /// The integer runs 0 to 11 in declaration order and is set by hand, not parsed from the
    /// version string.
    /// </summary>
    public static readonly TrackedBundleVersionInfo Version_2_0_0 = new TrackedBundleVersionInfo("2.0.0", 0);
    public static readonly TrackedBundleVersionInfo Version_2_0_1 = new TrackedBundleVersionInfo("2.0.1", 1);
    public static readonly TrackedBundleVersionInfo Version_2_0_2 = new TrackedBundleVersionInfo("2.0.2", 2);
    public static readonly TrackedBundleVersionInfo Version_2_0_3 = new TrackedBundleVersionInfo("2.0.3", 3);
    public static readonly TrackedBundleVersionInfo Version_2_0_4 = new TrackedBundleVersionInfo("2.0.4", 4);
    public static readonly TrackedBundleVersionInfo Version_2_0_5 = new TrackedBundleVersionInfo("2.0.5", 5);
    public static readonly TrackedBundleVersionInfo Version_2_0_6 = new TrackedBundleVersionInfo("2.0.6", 6);
    public static readonly TrackedBundleVersionInfo Version_2_0_7 = new TrackedBundleVersionInfo("2.0.7", 7);
    public static readonly TrackedBundleVersionInfo Version_2_0_8 = new TrackedBundleVersionInfo("2.0.8", 8);
    public static readonly TrackedBundleVersionInfo Version_2_0_10 = new TrackedBundleVersionInfo("2.0.10", 9);
    public static readonly TrackedBundleVersionInfo Version_2_0_11 = new TrackedBundleVersionInfo("2.0.11", 10);
    public static readonly TrackedBundleVersionInfo Version_2_0_12 = new TrackedBundleVersionInfo("2.0.12", 11);

    /// <summary>
    /// Untyped list, so readers must cast each element back to TrackedBundleVersionInfo.
    /// </summary>
    public ArrayList history = new ArrayList();
    /// <summary>
    /// A new object with the same string and index as Version_2_0_12, not that static field itself.
    /// </summary>
    public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo("2.0.12", 11);

    /// <summary>
    /// Adds in this order so that each entry's list position equals its integer, from 0 through 11.
    /// </summary>
    public TrackedBundleVersion()
    {
        this.history.Add(TrackedBundleVersion.Version_2_0_0);
        this.history.Add(TrackedBundleVersion.Version_2_0_1);
        this.history.Add(TrackedBundleVersion.Version_2_0_2);
        this.history.Add(TrackedBundleVersion.Version_2_0_3);
        this.history.Add(TrackedBundleVersion.Version_2_0_4);
        this.history.Add(TrackedBundleVersion.Version_2_0_5);
        this.history.Add(TrackedBundleVersion.Version_2_0_6);
        this.history.Add(TrackedBundleVersion.Version_2_0_7);
        this.history.Add(TrackedBundleVersion.Version_2_0_8);
        this.history.Add(TrackedBundleVersion.Version_2_0_10);
        this.history.Add(TrackedBundleVersion.Version_2_0_11);
        // Adds current's object at this moment; reassigning current later leaves history
        // unchanged.
        this.history.Add(current);
    }
}
