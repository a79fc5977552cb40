using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests
{
	// Unity attaches a behaviour only from the file that bears its class name.
	[Fact]
	public void EachBehaviourStandsInAFileOfItsName()
	{
		// Five levels up from the build output reaches the repository. This depends on the output
		// folder depth.
		var src = Path.Combine(System.AppContext.BaseDirectory, "../../../../../src");
		var files = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Select(Path.GetFileNameWithoutExtension).ToList();
		var behaviours = typeof(TitleScript).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)));
		// Only file names are compared, so the folder does not matter.
		Assert.All(behaviours, t => Assert.Contains(t.Name, files));
	}
}
