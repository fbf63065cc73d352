// Does the script engine's part for the plug-in: creates the static class of RdrPluginScr named
// by the first argument, then calls each procedure named by the arguments that follow, passing it
// as many of the next arguments as it has parameters.
//   mono Speak.exe NVDA しゃべる こんにちは 発声終了を待つ 起動している 発声を止める
using System;
using System.Linq;
using System.Reflection;

static class Speak
{
	static int Main(string[] args)
	{
		Assembly plugin = typeof(RdrPluginScr.NVDA).Assembly;
		Type type = args.Length > 0 ? plugin.GetType("RdrPluginScr." + args[0]) : null;
		if (type == null || !typeof(Produire.IProduireStaticClass).IsAssignableFrom(type))
		{
			Console.Error.WriteLine("usage: Speak.exe ピーシートーカー|NVDA procedure [argument ...] ...");
			return 2;
		}
		object target = Activator.CreateInstance(type);
		for (int i = 1; i < args.Length; i++)
		{
			MethodInfo method = type.GetMethod(args[i]);
			if (method == null)
			{
				Console.Error.WriteLine("no procedure: " + args[i]);
				return 2;
			}
			object[] parameters = args.Skip(i + 1).Take(method.GetParameters().Length).ToArray<object>();
			i += parameters.Length;
			object result = method.Invoke(target, parameters);
			Console.WriteLine(method.ReturnType == typeof(void) ? method.Name : method.Name + ": " + result);
		}
		return 0;
	}
}
