// Stand-in for the UnionAssets event library (UnionAssets.FLE): the event object and its listener type.
namespace UnionAssets.FLE
{
    public class CEvent
    {
    }

    public delegate void CEventListener(CEvent e);
}
