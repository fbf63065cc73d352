// Stand-in for the script engine's core: it gathers the scripts and plug-ins that a launcher hands
// it and reports them, but interprets no script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Produire.Parser;
using Produire.TypeModel;

namespace Produire
{
	public class ScriptEngine
	{
		public string[] ApplicationArguments { get; set; }

		public void SetDreamer()
		{
		}

		public void Run(SourceUnit source, PluginManager plugins)
		{
			Console.WriteLine(source.Name + ": " + string.Join(" ", source.Files.Keys));
			Console.WriteLine("plug-ins: " + string.Join(" ", plugins.Standard.Keys));
			Console.WriteLine("arguments: " + string.Join(" ", ApplicationArguments));
		}
	}
}

namespace Produire.Parser
{
	public class SourceUnit
	{
		public string Name { get; private set; }

		/// <summary>Each script's text, under its file name.</summary>
		public Dictionary<string, string> Files { get; } = new Dictionary<string, string>();

		public static SourceUnit Load(Assembly assembly, string name, string[] files)
		{
			SourceUnit unit = new SourceUnit { Name = name };
			foreach (string file in files)
			{
				using (Stream stream = assembly.GetManifestResourceStream(file))
				{
					if (stream == null)
						throw new FileNotFoundException("script not found: " + file, file);
					unit.Files[file] = new StreamReader(stream).ReadToEnd();
				}
			}
			return unit;
		}
	}
}

namespace Produire.TypeModel
{
	public class PluginManager
	{
		/// <summary>The plug-ins loaded as standard, under their file names.</summary>
		public Dictionary<string, Assembly> Standard { get; } = new Dictionary<string, Assembly>();

		/// <summary>
		/// The given assemblies, plus each one stored in the entry assembly's *.PApplication resources
		/// under its resource key; one whose simple name is given already is not loaded again.
		/// </summary>
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> given)
		{
			Dictionary<string, Assembly> result = new Dictionary<string, Assembly>(given);
			Dictionary<string, Assembly> bySimpleName = new Dictionary<string, Assembly>();
			foreach (Assembly a in given.Values)
				if (a != null)
					bySimpleName[a.GetName().Name] = a;
			Assembly entry = Assembly.GetEntryAssembly();
			foreach (string resource in entry.GetManifestResourceNames())
			{
				if (!resource.EndsWith(".PApplication.resources"))
					continue;
				using (ResourceReader reader = new ResourceReader(entry.GetManifestResourceStream(resource)))
				{
					foreach (DictionaryEntry item in reader)
					{
						string key = (string)item.Key;
						Assembly known;
						result[key] = bySimpleName.TryGetValue(new AssemblyName(key).Name, out known) ? known : Assembly.Load((byte[])item.Value);
					}
				}
			}
			return result;
		}

		public static void LoadBaseLibrary()
		{
		}

		public void LoadAsStandard(Assembly assembly, string fileName)
		{
			Standard[fileName] = assembly;
		}
	}
}
