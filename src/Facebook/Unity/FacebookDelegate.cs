/*
 * Declares delegate types for init completion, Unity visibility changes and typed results.
 */
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
