/*
 * Starts the mechanical add-in when the host loads it. Run allocates the native HVAC globals
 * block, calls hvacApp_main, and stores this add-in in BMECApi.MatchLifetime. It then registers
 * keyins and host hooks that forward into Module1. Because the globals are allocated and
 * hvacApp_main has run before any keyin or hook is registered, none of them can call into Module1
 * ahead of that setup.
 */
using System;

using Bentley.Building.Mechanical.Api;
using Bentley.MstnPlatformNET;

namespace Bentley.Building.Mechanical
{
    /// <summary>
    /// The add-in that the host runs on load. It sets up the HVAC globals, then registers the
    /// keyins, each named after what it runs, and the hooks.
    /// </summary>
    internal sealed class MechanicalAddIn : AddIn
    {
        private MechanicalAddIn(IntPtr mdlDesc) : base(mdlDesc)
        {
        }

        protected override unsafe int Run(string[] commandLine)
        {
            Module1.lpd = (hvacglobals*)Memory.Allocate((ulong)sizeof(hvacglobals));
            Module1.hvacApp_main(0, null);
            BMECApi.Instance.MatchLifetime = this;

            // Each run of this keyin builds a new tool with the parameterless constructor, so the
            // tool creates its settings dialog in OnPostInstall instead of taking one over from an
            // earlier tool.
            Session.AddKeyin("HookupTool", unparsed => new HookupTool().InstallTool());
            Session.AddKeyin("hvacCmd_deferHilite", unparsed => Module1.hvacCmd_deferHilite());
            Session.AddKeyin("hvacCmd_startDefault", unparsed => Module1.hvacCmd_startDefault());
            Session.AddKeyin("hvacCmd_closeCommandQueueDialog", unparsed => Module1.hvacCmd_closeCommandQueueDialog());
            // fixed pins the keyin text, and the pointer is valid only for the duration of the
            // call. A null string gives a null pointer, and Module1 must not keep the pointer
            // afterwards.
            Session.AddKeyin("hvacCmd_ignoreKeyin", unparsed => { fixed (char* text = unparsed) Module1.hvacCmd_ignoreKeyin(text); });
            Session.AddKeyin("hvacCmd_stretchDuct", unparsed => { fixed (char* text = unparsed) Module1.hvacCmd_stretchDuct(text); });
            Session.AddKeyin("hvacCmd_restartCommand", unparsed => { fixed (char* text = unparsed) Module1.hvacCmd_restartCommand(text); });
            Session.AddKeyin("hvacCmd_reset", unparsed => { fixed (char* text = unparsed) Module1.hvacCmd_reset(text); });
            Session.AddKeyin("hvacManip_breakDuct", unparsed => Module1.hvacManip_breakDuct());
            Session.AddKeyin("hvacManip_joinDuct", unparsed => Module1.hvacManip_joinDuct());
            Session.AddKeyin("hvacManip_applySlope", unparsed => Module1.hvacManip_applySlope());
            // Text that is not a whole number from 0 to 65535, such as "-1", "70000" or an empty
            // string, is dropped without a call.
            Session.AddKeyin("bmechCmd_setActiveDiscipline", unparsed => { ushort discipline; if (ushort.TryParse(unparsed, out discipline)) Module1.bmechCmd_setActiveDiscipline(discipline); });

            Session.UnloadHook = reason => Module1.hvacApp_onUnload((UnloadProgramReason)reason);
            Session.ModelChangedHook = (modelRef, changeType) => Module1.hvacApp_onModelChanged(modelRef, (ModelChangeType)changeType);
            Session.SelectionDataPointHook = Module1.hvacCmd_selectionDataPoint;
            Session.CommandWindowHook = Module1.hvacCmd_sendInitialCommand;
            return 0;
        }
    }
}
