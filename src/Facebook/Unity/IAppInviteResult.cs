namespace Facebook.Unity
{
    /// <summary>
    /// Result of an app invite; it carries nothing beyond IResult here.
    /// </summary>
    public interface IAppInviteResult : IResult
    {
    }
}
