// The host's part of the example: it loads the add-in, runs the keyins given on its command
// line, keeps the WinForms loop going while a window of the add-in is open, then unloads the
// add-in.
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bentley.MstnPlatformNET;

static class Program
{
    [STAThread]
    static void Main(string[] keyins)
    {
        AddIn.Load(Assembly.Load("Mechanical"));
        foreach (string keyin in keyins)
            Session.RunKeyin(keyin);
        while (Application.OpenForms.Count > 0)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        AddIn.Unload(0);
    }
}
