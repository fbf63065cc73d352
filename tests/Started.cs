using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

static class Started
{
	/// <summary>Starts a program of the test's folder under Mono, as its user does, and returns what it prints.</summary>
	public static string Run(string program, params string[] args)
	{
		ProcessStartInfo start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(Folder, program) }.Concat(args).Select(a => "\"" + a + "\"")))
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			StandardOutputEncoding = Encoding.UTF8,
		};
		using (Process process = Process.Start(start))
		{
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, program + " failed: " + output);
			return output;
		}
	}

	public static string Folder => AppDomain.CurrentDomain.BaseDirectory;
}
