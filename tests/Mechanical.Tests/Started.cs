using System;
using Bentley.Building.Mechanical;
using Bentley.MstnPlatformNET;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mechanical.Tests
{
    /// <summary>The add-in loaded by the host stand-in as the host loads it; disposing ends the tool and unloads it.</summary>
    internal sealed class Started : IDisposable
    {
        public Started()
        {
            if (null != AddIn.Loaded)
                AddIn.Unload(4);
            Session.Log.Clear();
            AddIn.Load(typeof(HookupTool).Assembly);
        }

        public unsafe hvacglobals* Globals
        {
            get { return Module1.lpd; }
        }

        public void Dispose()
        {
            mdlState.StartDefaultCommand();
            AddIn.Unload(4);
        }
    }
}
