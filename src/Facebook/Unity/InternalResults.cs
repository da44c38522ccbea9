using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Internal result interface
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// CallbackId is an extra field that internal results add to IResult.
        /// </summary>
        string CallbackId { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    /// <summary>
    /// An object that represents the result of a login call
    /// </summary>
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// An object that represents the result of a graph call
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// ResultList and Texture hold list-shaped or image responses that ResultDictionary cannot.
        /// </summary>
        IList<object> ResultList { get; }

        UnityEngine.Texture2D Texture { get; }
    }

    /// <summary>
    /// An object that represents the result of an group create result
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    /// <summary>
    /// An object that represents the result of any result referring to an App link request.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }

    /// <summary>
    /// Holds the request id and the recipients of the sent request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}
