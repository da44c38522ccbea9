/*
 * Plain data holder for a remote configuration response and its key-value settings.
 */
using System.Collections.Generic;

public class InitialRemoteConfig
{
    public bool success;
    public int errorCode;
    public string errorMessage;
    public string responseTimestamp;
    public Dictionary<string, string> configurationMap;

}
