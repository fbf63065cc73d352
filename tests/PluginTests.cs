using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RdrPluginScr;
using Xunit;

// One class, so that the tests that share a stand-in reader run one after another.
public class PluginTests
{
	[Fact]
	public void PcTalkerSpeaksWaitsUntilSpeechEndsAndStops()
	{
		Assert.Contains("PC-Talker speech: こんにちは", Started.Run("Speak.exe", "ピーシートーカー", "しゃべる", "こんにちは"));

		ピーシートーカー reader = new ピーシートーカー();
		WaitsUntilSpeechEndsAndStops(reader.しゃべる, reader.発声終了を待つ, reader.発声を止める, 0);
	}

	[Fact]
	public void PcTalkerIsRunningAndInstalledOnlyWithItsDll()
	{
		ピーシートーカー reader = new ピーシートーカー();
		Assert.True(reader.起動している());

		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		string saved = Environment.CurrentDirectory;
		Environment.CurrentDirectory = folder;
		try
		{
			Assert.False(InstalledWithoutADialog(reader));
			File.WriteAllText(@"\PCTKUSR.dll", "");
			Assert.True(InstalledWithoutADialog(reader));
		}
		finally
		{
			Environment.CurrentDirectory = saved;
			Directory.Delete(folder, true);
		}
	}

	/// <summary>The check shows no dialog: a timer closes any that opens, and the test fails.</summary>
	static bool InstalledWithoutADialog(ピーシートーカー reader)
	{
		bool dialog = false;
		using (Timer timer = new Timer { Interval = 200 })
		{
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					dialog = true;
					form.Close();
				}
			};
			timer.Start();
			bool installed = reader.インストールされている();
			Assert.False(dialog);
			return installed;
		}
	}

	[Fact]
	public void NvdaSpeaksAndShowsBrailleWaitsUntilSpeechEndsAndStops()
	{
		string output = Started.Run("Speak.exe", "NVDA", "しゃべる", "こんばんは");
		Assert.Contains("NVDA speech: こんばんは", output);
		Assert.Contains("NVDA braille: こんばんは", output);

		NVDA reader = new NVDA();
		WaitsUntilSpeechEndsAndStops(reader.しゃべる, reader.発声終了を待つ, reader.発声を止める, 500);
	}

	/// <summary>
	/// Ten characters take the reader a second to speak: waiting lasts that long. After a stop,
	/// waiting lasts only its own pause before it asks the reader.
	/// </summary>
	static void WaitsUntilSpeechEndsAndStops(Action<string> speak, Action wait, Action stop, long pause)
	{
		speak("あいうえおかきくけこ");
		Stopwatch watch = Stopwatch.StartNew();
		wait();
		Assert.InRange(watch.ElapsedMilliseconds, 950, 1500);

		speak("とても長い文章をしゃべっている途中です");
		stop();
		watch.Restart();
		wait();
		Assert.InRange(watch.ElapsedMilliseconds, pause, pause + 300);
	}

	[Fact]
	public void NvdaIsRunning()
	{
		Assert.True(new NVDA().起動している());
	}
}
