// Stand-in for the native half of the HVAC module (the functions, fields and types that
// src/Module1.cs declares against and no file defines). Opaque types are empty structs; each
// function does its plain work on the host stand-in, and a call whose effect the host does not
// model is reported to the host's log under its own name.
using System;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical.Api;
using Bentley.Building.Mechanical.Components;
using Bentley.MstnPlatformNET;
using Bentley.DgnPlatform;

public struct uchar { }
public struct homodel_internalid { }
public struct hvacglobals_DISPLAYUNITS { }
public struct hvacglobals_UNITS { }
public struct hvacglobals_SAVEPREFS { }
public struct graphicsymbology { }
public struct united_languageid { }
public struct hvacdynamics { }
public struct BMechGroupIter { }
public struct model_info { }
public struct hvacutil_modelRecords { }
public struct HvacFittingComparison { }
public struct References { }
public struct BMechEditAction { }
public struct MSDialog { }
public struct ManipTool { }
public struct DynamicBreakTool { }
public struct StandardBreakTool { }
public struct MergeColinearTool { }
public struct JoinTool { }
public struct SlopeTool { }
public enum FT_GraphicalElementMode { }
public enum RoutingToolFringeEnum { }
public enum UnloadProgramReason { }
public enum MSInputQueuePos { }

internal partial class Module1
{
    /// <summary>The HVAC globals, allocated by the start.</summary>
    internal static unsafe hvacglobals* lpd;
    /// <summary>The pending copy of the globals that the preferences dialog edits.</summary>
    internal static unsafe hvacglobals* lkp;
    private static unsafe char* s_taskId;

    internal static unsafe void dlmSystem_mdlFree(void* memory)
    {
        Memory.Free(memory);
    }

    internal static unsafe void* tvf(ulong size)
    {
        return Memory.Allocate(size);
    }

    internal static unsafe void tvg(void* memory, ulong size)
    {
        Memory.Free(memory);
    }

    internal static unsafe DynamicBreakTool* thi(DynamicBreakTool* memory)
    {
        return NativeObjects.Built(memory);
    }

    internal static unsafe StandardBreakTool* thq(StandardBreakTool* memory)
    {
        return NativeObjects.Built(memory);
    }

    internal static unsafe MergeColinearTool* thy(MergeColinearTool* memory)
    {
        return NativeObjects.Built(memory);
    }

    internal static unsafe JoinTool* tha(JoinTool* memory)
    {
        return NativeObjects.Built(memory);
    }

    internal static unsafe SlopeTool* uao(SlopeTool* memory)
    {
        return NativeObjects.Built(memory);
    }

    internal static unsafe void tvj(DgnTool* tool)
    {
        Bentley.DgnPlatformNET.DgnTool.InstallNativeTool(tool);
    }

    /// <summary>The host's reset: the active tool restarts.</summary>
    internal static void tev()
    {
        Bentley.DgnPlatformNET.DgnTool.RestartActiveTool();
    }

    internal static void mdlState_restartCurrentCommand()
    {
        Bentley.DgnPlatformNET.DgnTool.RestartActiveTool();
    }

    internal static void mdlState_startDefaultCommand()
    {
        mdlState.StartDefaultCommand();
    }

    internal static bool mdlState_checkSingleShot()
    {
        return Session.SingleShot;
    }

    /// <summary>The start flags that the active model does not meet; 0 when it meets them all.</summary>
    internal static unsafe uint twy(uint checkFlags, bool report, void* reserved)
    {
        return checkFlags & ~Session.ModelFlags;
    }

    /// <summary>Writes the HVAC globals to the host's preferences.</summary>
    internal static unsafe void hvacUtil_writePrefs()
    {
        byte[] block = new byte[sizeof(hvacglobals)];
        Marshal.Copy((IntPtr)lpd, block, 0, block.Length);
        Session.Preferences["HVAC"] = block;
    }

    /// <summary>Switches the host's discipline; true when it changed.</summary>
    internal static bool mdlBMECApi_setCurrentDiscipline(ushort discipline)
    {
        BMECApi api = BMECApi.Instance;
        bool switched = (ushort)api.NetworkSysInfo.DisciplineEnum != discipline;
        api.NetworkSysInfo = new NetworkSystemInfo((BMdDiscipline)discipline);
        return switched;
    }

    internal static unsafe MSDialog* mdlDialog_find(int dialogId, void* owner)
    {
        return (MSDialog*)Dialogs.Find(dialogId);
    }

    internal static unsafe void mdlDialog_closeCommandQueue(MSDialog* dialog)
    {
        Dialogs.Close(dialog);
    }

    internal static unsafe void* mdlHvacLib_getDesc()
    {
        return null == AddIn.Loaded ? null : (void*)AddIn.Loaded.Descriptor;
    }

    /// <summary>The loaded add-in's name, NUL-ended, as the current task id.</summary>
    internal static unsafe char* mdlSystem_getCurrTaskID()
    {
        if (null == s_taskId)
        {
            string name = AddIn.Loaded.GetType().Assembly.GetName().Name;
            s_taskId = (char*)Memory.Allocate((ulong)(2 * (name.Length + 1)));
            for (int i = 0; i < name.Length; i++)
                s_taskId[i] = name[i];
        }
        return s_taskId;
    }

    internal static unsafe void mdlInput_sendCommand(ulong command, void* unparsed, MSInputQueuePos position, char* taskId, int source)
    {
        Session.SendCommand(command, new string(taskId));
    }

    internal static uint mdlLocate_getCurrHeaderFilePos()
    {
        return Locate.CurrentFilePos;
    }

    internal static unsafe DgnModelRef* mdlLocate_getCurrModelRef()
    {
        return Locate.CurrentModelRef;
    }

    internal static unsafe bool mdlSelect_isElementSelected(uint filePos, DgnModelRef* modelRef)
    {
        return Locate.IsSelected(filePos, modelRef);
    }

    /// <summary>Selects the element under the locate point.</summary>
    internal static void teu(bool addToSelection)
    {
        Locate.SelectCurrent();
    }

    internal static void mdlOutput_rscPrintf(int messageType, uint listModule, int listId, int messageId)
    {
        Session.Message(listId, messageId);
    }

    internal static unsafe HvacTypeEnum mdlHvacElmdscr_getElementType(MSElementDescr* pEd)
    {
        return (HvacTypeEnum)pEd->hvacType;
    }

    internal static int mdlParams_getLock(int lockId)
    {
        int value;
        return Session.Locks.TryGetValue(lockId, out value) ? value : 0;
    }

    /// <summary>The engine object behind a native pointer, which is a GCHandle to it.</summary>
    internal static unsafe BMECObject tgh(void* pObject)
    {
        return (BMECObject)GCHandle.FromIntPtr((IntPtr)pObject).Target;
    }

    /// <summary>Collects the connections of the source's size: the source is their seed.</summary>
    internal static unsafe void szx(void* pGraph, resizeconnections* pConnections, ulong sourceId, DgnModelRef* srcModelRef, void* filter, bool useConnectedFittingSize, bool reserved)
    {
        pConnections->seedElemID[0] = sourceId;
        Session.Report("szx: " + sourceId);
    }

    internal static unsafe void hvacManip_stretchDuct(char* unparsed)
    {
        Session.Report("hvacManip_stretchDuct");
    }

    internal static void mdlBMECApi_deferHiliteDatum()
    {
        Session.Report("mdlBMECApi_deferHiliteDatum");
    }

    internal static void mdlBMechDiscipline_free()
    {
        Session.Report("mdlBMechDiscipline_free");
    }

    internal static void mdlView_defaultCursor()
    {
        Session.Report("mdlView_defaultCursor");
    }

    internal static unsafe void tcf(BMechEditAction* action)
    {
        Session.Report("tcf");
    }

    internal static void tzm(bool enable)
    {
        Session.Report("tzm: " + enable);
    }

    internal static unsafe void uae(void* reserved)
    {
        Session.Report("uae");
    }

    internal static unsafe void ubf(Bentley.DgnPlatform.DgnElementSetTool* tool)
    {
        Session.Report("ubf");
    }
}
