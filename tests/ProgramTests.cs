/*
 * Checks the launchers cleanup.exe and SendtoEditor.exe from outside: Started.Run starts each
 * under Mono, and the tests match the lines printed by the engine's Run; a theory then loads each
 * program's MainClass and calls its non-public static Resolve directly.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ProgramTests
{
	[Fact]
	public void CleanupRunsItsScriptWithTheArguments()
	{
		string output = Started.Run("cleanup.exe", "one", "two");
		Assert.Contains("cleanup: cleanup.rdrx", output);
		Assert.Contains("arguments: one two", output);
	}

	[Fact]
	public void SendtoEditorRunsItsScriptsWithItsPluginsAndTheArguments()
	{
		string output = Started.Run("SendtoEditor.exe", "one", "two");
		// The engine's Run prints the script names joined by spaces, so this one match checks both
		// which scripts were loaded and their order.
		Assert.Contains("SendtoEditor: SendtoEditor.rdrx SendtoEditor1.rdrx SendtoEditor2.rdrx SendtoEditor3.rdrx SendtoEditor4.rdrx SendtoEditor5.rdrx SendtoEditor6.rdrx SendtoEditor7.rdrx", output);
		Assert.Contains("plug-ins: Produire.WinControl.dll Produire.Network.dll Produire.Crypto.dll sapi.dll Produire.File.dll", output);
		Assert.Contains("arguments: one two", output);
	}

	[Theory]
	[InlineData("cleanup.exe")]
	[InlineData("SendtoEditor.exe")]
	public void ResolveGivesNullForANameThatNoResourceHolds(string program)
	{
		Type main = Assembly.LoadFrom(Path.Combine(Started.Folder, program)).GetType("MainClass");
		MethodInfo resolve = main.GetMethod("Resolve", BindingFlags.NonPublic | BindingFlags.Static);
		// The sender is null, and the assembly name is one that no resource of the program holds.
		Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Nowhere, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null") }));
	}
}
