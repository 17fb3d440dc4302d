// Stand-in for the Boo runtime library: its Hash.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}
