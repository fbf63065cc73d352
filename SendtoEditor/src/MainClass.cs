/*
 * Sets up Windows Forms rendering, then hands the command-line arguments to RunCode.
 */
using System;
using System.Windows.Forms;

internal partial class MainClass
{
    [STAThread]
    public static void Main(string[] a)
    {
        Application.EnableVisualStyles();
        // This must run before any window is created, or it throws.
        Application.SetCompatibleTextRenderingDefault(false);
        MainClass pm = new MainClass();
        pm.RunCode(a);
    }
}
