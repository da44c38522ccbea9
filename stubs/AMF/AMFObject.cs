// Stand-in for the AMF library's AMFObject: an AMF3 object read from a Flash save, its members by name.
using System.Collections;

namespace AMF
{
    public class AMFObject : Hashtable
    {
    }
}
