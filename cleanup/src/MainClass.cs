/*
 * Runs an embedded script as a desktop program. The static constructor hooks assembly resolution
 * and loads three assemblies from embedded resources into a shared cache keyed by full name. Main
 * then enables visual styles and calls RunCode, which merges plugin resource assemblies into that
 * cache, detaches the resolver and runs the embedded script source through a script engine.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Produire;
using Produire.Parser;
using Produire.TypeModel;
using System.Resources;

class MainClass {
static ScriptEngine se;
public static Dictionary<string, Assembly> list = new Dictionary<string, Assembly>();

static ResourceManager rm = new ResourceManager("cleanup.PApplication",typeof(MainClass).Assembly);

/// <summary>
/// On a cache miss, loads the resource of the requested name as assembly bytes and caches it by
/// full name, swallowing any failure so null is returned.
/// </summary>
static Assembly Resolve (object sender, ResolveEventArgs args) {
		string s = args.Name;
		Assembly a;
		if (!list.ContainsKey(s)) {
			try {
				a = Assembly.Load ((byte[])rm.GetObject (s));
				list [a.FullName] = a;
			} catch {
			}
		}
		Assembly found;
		return list.TryGetValue (s, out found) ? found : null;
	}


internal void RunCode(string[] args) {
list = PluginManager.GetResourceAssemblies(list);
AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);

PluginManager.LoadBaseLibrary();
PluginManager mgr = new PluginManager();

Assembly a = Assembly.GetEntryAssembly();
	se = new ScriptEngine();
se.ApplicationArguments = args;
se.SetDreamer();
se.Run( SourceUnit.Load ( a , "cleanup" , new string[] { "cleanup.rdrx" }) , mgr );
}

/// <summary>
/// Runs before Main uses the class, so the resolver is attached before any embedded assembly loads.
/// </summary>
static MainClass () {
AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler (Resolve);
Assembly a = Assembly.Load ( (byte[])rm.GetObject("utopiatHost"));
list [a.FullName] = a;
a = Assembly.Load ( (byte[])rm.GetObject("utopiatControl"));
list [a.FullName] = a;
a = Assembly.Load ( (byte[])rm.GetObject("ProduireCore"));
list [a.FullName] = a;
}

[STAThread]
public static void Main (string[] args) {
System.Windows.Forms.Application.EnableVisualStyles();
System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
MainClass c = new MainClass();
c.RunCode(args);
}
}
