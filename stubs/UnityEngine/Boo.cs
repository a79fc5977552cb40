// A stand-in for the runtime of Boo and UnityScript that shipped with the Unity engine.
namespace Boo.Lang
{
	public class Builtins { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right) => left + right;
	}
}

namespace UnityScript.Lang
{
	public class UnityBuiltins { }
}
