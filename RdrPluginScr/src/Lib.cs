/*
 * Provides Produire script classes that drive two speech back-ends through native DLLs. pctalker
 * passes calls straight to PCTKUSR.Dll exports. NvdaController picks the 32- or 64-bit NVDA
 * controller client DLL by process pointer size and turns its result codes into bools. ピーシートーカー
 * and NVDA expose speak, wait-for-speech-end, running check and stop as Produire methods. Each
 * wait method polls the back-end's speaking status in a loop until it reports idle.
 */
using System;

namespace RdrPluginScr
{
	class pctalker
	{
		[System.Runtime.InteropServices.DllImport("PCTKUSR.Dll")]
		public static extern int PCTKPRead(string a, string b, int c);
		[System.Runtime.InteropServices.DllImport("PCTKUSR.Dll")]
		public static extern int PCTKGetVStatus();
		[System.Runtime.InteropServices.DllImport("PCTKUSR.Dll")]
		public static extern bool PCTKStatus();
		[System.Runtime.InteropServices.DllImport("PCTKUSR.Dll")]
		public static extern void PCTKVReset();

		public int Speak(string str)
		{
			// Sends the text with the literal string "TTSPRIORITY_HIGHEST" and 0 as the other two
			// arguments, and returns the library's int result unchanged.
			return PCTKPRead(str, "TTSPRIORITY_HIGHEST", 0);
		}

		public int hassei()
		{
			return PCTKGetVStatus();
		}

		public bool kidou()
		{
			return PCTKStatus();
		}

		public void reset()
		{
			PCTKVReset();
		}
	}

	class NvdaController
	{
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient32.dll", EntryPoint = "nvdaController_speakText", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern UInt32 nvdaController32_speakText(string text);
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient64.dll", EntryPoint = "nvdaController_speakText", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern UInt32 nvdaController64_speakText(string text);
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient32.dll", EntryPoint = "nvdaController_brailleMessage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern UInt32 nvdaController32_brailleMessage(string text);
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient64.dll", EntryPoint = "nvdaController_brailleMessage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern UInt32 nvdaController64_brailleMessage(string text);
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient32.dll", EntryPoint = "nvdaController_isSpeaking")]
		private static extern UInt32 nvdaController32_isSpeaking();
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient64.dll", EntryPoint = "nvdaController_isSpeaking")]
		private static extern UInt32 nvdaController64_isSpeaking();
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient32.dll", EntryPoint = "nvdaController_testIfRunning")]
		private static extern UInt32 nvdaController32_testIfRunning();
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient64.dll", EntryPoint = "nvdaController_testIfRunning")]
		private static extern UInt32 nvdaController64_testIfRunning();
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient32.dll", EntryPoint = "nvdaController_cancelSpeech")]
		private static extern UInt32 nvdaController32_cancelSpeech();
		[System.Runtime.InteropServices.DllImport("nvdaControllerClient64.dll", EntryPoint = "nvdaController_cancelSpeech")]
		private static extern UInt32 nvdaController64_cancelSpeech();

		/// <summary>
		/// A 64-bit process has IntPtr.Size 8 and a 32-bit one has 4, so the result matches the
		/// client DLL to the process bitness. Any other size throws rather than guessing. P/Invoke
		/// binds on first call, so only the DLL that is actually called must be present.
		/// </summary>
		public static bool Is64bit()
		{
			if (System.IntPtr.Size == 8)
				return true;
			else if (System.IntPtr.Size == 4)
				return false;
			else
				throw new System.Exception("unsupported system");
		}

		/// <summary>
		/// The client returns 0 for success, so true means the call succeeded, not that speech
		/// finished.
		/// </summary>
		public static bool SpeakText(string text)
		{
			if (Is64bit())
				return nvdaController64_speakText(text) == 0;
			else
				return nvdaController32_speakText(text) == 0;
		}

		public static bool BrailleMessage(string text)
		{
			if (Is64bit())
				return nvdaController64_brailleMessage(text) == 0;
			else
				return nvdaController32_brailleMessage(text) == 0;
		}

		/// <summary>
		/// The sense is inverted from the other wrappers: a nonzero result means speech is in
		/// progress.
		/// </summary>
		public static bool IsSpeaking()
		{
			if (Is64bit())
				return nvdaController64_isSpeaking() != 0;
			else
				return nvdaController32_isSpeaking() != 0;
		}

		/// <summary>
		/// A 0 result from testIfRunning means NVDA answered, so true means it is running.
		/// </summary>
		public static bool IsRunning()
		{
			if (Is64bit())
				return nvdaController64_testIfRunning() == 0;
			else
				return nvdaController32_testIfRunning() == 0;
		}

		public static bool CancelSpeech()
		{
			if (Is64bit())
				return nvdaController64_cancelSpeech() == 0;
			else
				return nvdaController32_cancelSpeech() == 0;
		}

		/// <summary>
		/// The success flag from SpeakText is discarded.
		/// </summary>
		public void Speak(string str)
		{
			SpeakText(str);
		}

		public void ShowBraille(string str)
		{
			BrailleMessage(str);
		}

		public bool hassei()
		{
			return IsSpeaking();
		}

		/// <summary>
		/// Static, unlike Speak and hassei, so callers need no instance.
		/// </summary>
		public static void reset()
		{
			CancelSpeech();
		}
	}

	public class ピーシートーカー: Produire.IProduireStaticClass
	{
		[Produire.自分("が")]
		public void しゃべる([Produire.と]string メッセージ)
		{
			// pctalker holds no state, so a fresh instance per call behaves the same as a shared
			// one.
			pctalker pct = new pctalker();
			pct.Speak(メッセージ);
		}

		[Produire.自分("が")]
		public void 発声終了を待つ()
		{
			pctalker pct = new pctalker();
			// Only a status of exactly 1 keeps the loop going. Any other value, including an error
			// code, ends the wait.
			while (pct.hassei() == 1)
			{
			}
		}

		[Produire.自分("が")]
		public bool 起動している()
		{
			pctalker pct = new pctalker();
			return pct.kidou();
		}

		[Produire.自分("が")]
		public void 発声を止める()
		{
			pctalker pct = new pctalker();
			pct.reset();
		}

		[Produire.自分("が")]
		public bool インストールされている()
		{
			// Checks only the Windows system folder for the file and does not try to load it.
			string syspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
			string dllpath = syspath + @"\PCTKUSR.dll";
			if (System.IO.File.Exists(dllpath))
			{
				return true;
			}
			return false;
		}
	}

	public class NVDA: Produire.IProduireStaticClass
	{
		[Produire.自分("が")]
		public void しゃべる([Produire.と]string メッセージ)
		{
			// The same text goes to speech and to the braille display, and both results are
			// ignored.
			NvdaController.SpeakText(メッセージ);
			NvdaController.BrailleMessage(メッセージ);
		}

		[Produire.自分("が")]
		public void 発声終了を待つ()
		{
			NvdaController n = new NvdaController();
			// The 500 ms pause lets speech just queued by しゃべる start before polling. Without it,
			// IsSpeaking could still read idle and the wait would return at once.
			System.Threading.Thread.Sleep(500);
			while (n.hassei())
			{
			}
		}

		[Produire.自分("が")]
		public bool 起動している()
		{
			// Returns true only when testIfRunning returned 0.
			return NvdaController.IsRunning();
		}

		[Produire.自分("が")]
		public void 発声を止める()
		{
			// Cancels any speech in progress. The success flag is not returned.
			NvdaController.reset();
		}
	}
}
