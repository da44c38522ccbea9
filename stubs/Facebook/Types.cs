// Stand-in for Facebook SDK for Unity types that the game's own Facebook interfaces name: empty declarations.
namespace Facebook.Unity
{
    public class AccessToken
    {
    }

    public interface IFacebook
    {
    }
}
