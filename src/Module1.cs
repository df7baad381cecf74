/*
 * Native-interop declarations (callback delegates, fixed-layout structs and enums) sit beside a
 * static Module1 of HVAC command, tool, preference and utility hooks. Most settings are read and
 * written through the hvacglobals block that lpd points to, so lpd must be set before any
 * HVACGlobals accessor runs; hvacApp_onUnload frees it. Preference dialog hooks copy or discard
 * the working block in lkp and then free it. Tool commands take a block from tvf, build a tool in
 * it and pass the tool to tvj. Other helpers convert rise/run text, move support relationships,
 * prepare fastener placement, copy port end preparations, build cornering options and map lock
 * states to a fence mode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Cryptography;

using Bentley.MstnPlatformNET;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.EC.Persistence;
using Bentley.Building.Mechanical;
using B = Bentley.Building.Mechanical.Api;

/// <summary>
/// StdCall function-pointer delegate, so an instance can be marshalled to native code as a
/// callback.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate void DisassociateNotificationPointer (References references);

/// <summary>
/// isImport is marshalled as a single byte, which is the layout a native one-byte boolean expects.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate void IsExportingXMLPointer([MarshalAs(UnmanagedType.U1)] Boolean isImport);
/// <summary>
/// Unsafe value type whose payload is kept inline, so the struct has a fixed size for native
/// interop.
/// </summary>
public unsafe struct AssociationEntry
{
public homodel_internalid internalId;
public homodel_internalid associatedInternalId;
/// <summary>
/// Inline fixed buffer of 128 bytes; it is part of the struct itself, not a separate array
/// reference.
/// </summary>
public fixed byte associationData[128];
}
/// <summary>
/// hvacUtil_getFenceMode returns one of these values, built from three lock states.
/// </summary>
public enum BMECH_FenceModeEnum
{
BMECH_FenceMode_None = 0,
BMECH_FenceMode_Overlap = 1,
BMECH_FenceMode_Inside = 2,
BMECH_FenceMode_ClipIn = 3,
BMECH_FenceMode_ClipOut = 4,
BMECH_FenceMode_Volume = 5
}
public enum BreakTypeEnum
{
BreakType_Dynamic = 0,
BreakType_Standard = 1,
BreakType_MergeColinear = 2
}
public enum DisciplineSwitchCapacityEnum
{
BMECH_DSC_PROMPT = 0,
BMECH_DSC_NEVER = 1,
BMECH_DSC_ALWAYS = 2
}
/// <summary>
/// The values are explicit, and 4 has no member, so integers from hvacUtil_isDuct-style type checks
/// must match these exact numbers.
/// </summary>
public enum HvacTypeEnum
{
HVAC_DUCT = 1,
HVAC_FITTING = 2,
HVAC_DUCTEND = 3,
HVAC_FLEX = 5,
HVAC_GRID = 6
}
public enum ModelChangeType
{
MODEL_CHANGED_Deleted,
MODEL_CHANGED_Modified
}
/// <summary>
/// The values are not in angle order (30 is 2, 60 is 3), so any cast from an integer relies on
/// these exact numbers and not on declaration order.
/// </summary>
public enum StockElbowEnum
{
STOCKELBOW_90 = 0,
STOCKELBOW_45 = 1,
STOCKELBOW_60 = 3,
STOCKELBOW_30 = 2,
STOCKELBOW_CUSTOM = -1
}
public unsafe partial struct hvacglobals
{
public int bitmask1; // Bit fields: 0x1 (1 bit), 0x2 (1 bit), UINT32 (offset: 0, 32 bits)
/// <summary>
/// HVACGlobals_getDiscipline and HVACGlobals_setDiscipline read and write this field, and
/// bmechCmd_switchDiscipline compares against it.
/// </summary>
public ushort discipline;
public uchar viewPerspectiveState;
public uchar hvacModelInitialized;
public uint lockMask;
public hvacglobals_DISPLAYUNITS dispUnit;
public hvacglobals_UNITS units;
public FT_GraphicalElementMode elemDisplayMode;
public graphicsymbology graphSymb;
public ushort isEmbedded;
public ushort isLocFmMDL;
public united_languageid languageId;
public hvacdynamics placementDynam;
public hvacdynamics breakOnPlaceDynam;
public hvacdynamics manipToolsDynam;
public hvacdynamics macroToolsDynam;
public hvacdynamics addToolsDynam;
public hvacdynamics graphUpdateDynam;
public hvacdynamics movingPortDynam;
public hvacdynamics segmentDynam;
public hvacdynamics movingElementDynam;
public hvacdynamics manipToolDistancesDynam;
public RoutingToolFringeEnum fringeDuct;
public RoutingToolFringeEnum fringeFlex;
public RoutingToolFringeEnum fringeEquipment;
public uchar autoRouteBothEnds;
public uchar autoJustBranchSelects;
public uchar frictProfileModified;
public uchar defFrictSet;
public uchar matchDimsPlaceFlag;
public double minElbowRadiusFactor;
public double minFttingLength;
public uchar splitFittings;
public uchar autoRoute;
public uchar autoConnectEnabled;
public uchar autoConnectReleased;
public uchar placementSnap;
public uchar segmentPromptMsg;
public uchar matchDimsPromptMsg;
public uchar deleteTiedElement;
public uint faultDetectionCondition;
/// <summary>
/// hvacManip_breakDuct reads this value to choose which break tool to start.
/// </summary>
public BreakTypeEnum breakType;
public ushort prevFlowFlags;
public uchar BreakNewElementsFluidLevel;
public ushort HVACErrorsCheckMask;
/// <summary>
/// bmechCmd_switchDiscipline reads this through HVACGlobals_getAllowDisciplineSwitchCapacity to
/// decide whether an unforced switch is refused.
/// </summary>
public DisciplineSwitchCapacityEnum switchCapacity;
public uint keyStrokeFlags;
public int travelStart;
public int travelDimen;
public int travelAngle;
public hvacglobals_SAVEPREFS savePrefs;
}
public unsafe partial struct resizeconnections
{
public uint recordSequence;
public uint missedRecords;
public BMechGroupIter downstreamIter;
/// <summary>
/// The ID arrays are fixed buffers held inline, so the struct is large and is handled by pointer,
/// as hvacGraph_collectSameSizeConnections does.
/// </summary>
public fixed ulong DS_ID2s[4096];
public uchar DS_fitOnly;
public uchar nSrcToEnd;
public fixed ulong seedElemID[512];
public fixed ulong US_ID2s[4096];
public ulong singleDownstreamID2;
public ulong singleUpstreamID2;
public fixed uint failureReason[512];
public fixed byte needRecompute[512];
public uchar nAuxInfo;
public model_info* cachedModel;
public hvacutil_modelRecords modelRecords;
public ulong usConId2;
public uchar tapSource;
public uchar defMethod;
public uint failIdx;
public HvacFittingComparison* firstNote;
public HvacFittingComparison* lastNote;
}


internal partial class Module1
{
/// <summary>
/// hvacPrefs_close compares the dialog item that closed the preferences against this ID; only that
/// item writes the preferences.
/// </summary>
private const int PreferencesOkButtonId = 2004;
/// <summary>
/// Together with the next constant, this unload reason makes hvacApp_onUnload skip writing
/// preferences.
/// </summary>
private const UnloadProgramReason UnloadReasonSkipPrefs = (UnloadProgramReason)4;
private const UnloadProgramReason UnloadReasonSkipPrefsTerminated = (UnloadProgramReason)(-3);

/// <summary>
/// Commits the working block in lkp by copying it over the live globals, then frees it and nulls
/// lkp so no stale pointer is kept.
/// </summary>
internal static unsafe void hvacPrefs_apply(int listId)
{
    HVACGlobals_set(lkp);
    dlmSystem_mdlFree(lkp);
    lkp = null;
}

/// <summary>
/// Preferences are written and the default command restarts only for the OK item; every close path
/// frees lkp and sets it to null.
/// </summary>
internal static unsafe void hvacPrefs_close(int listId)
{
    if (PreferencesOkButtonId == listId)
    {
        hvacUtil_writePrefs();
        mdlState_startDefaultCommand();
    }
    dlmSystem_mdlFree(lkp);
    lkp = null;
}

internal static void hvacPrefs_resetHints(int listId)
{
    hvacUtil_createDefaultHints();
}

internal static void hvacPrefs_emptyHook()
{
}

internal static void hvacPrefs_emptyListHook(int listId)
{
}

/// <summary>
/// Returns false only when the switch is unforced, the discipline differs from the current one and
/// the capacity is BMECH_DSC_PROMPT; *pSwitched is left unwritten in that case. Otherwise it
/// returns true. Example: current 1, request 1, not forced gives true with *pSwitched false. A
/// forced request always sets both the discipline and the flag, even when they already match.
/// </summary>
internal static unsafe bool bmechCmd_switchDiscipline(bool* pSwitched, ushort discipline, bool forced)
{
    bool switched = false;
    if (forced || discipline != HVACGlobals_getDiscipline())
    {
        if (!forced && DisciplineSwitchCapacityEnum.BMECH_DSC_PROMPT == HVACGlobals_getAllowDisciplineSwitchCapacity())
            return false;

        // The API result tells whether the switch took effect, but the cached discipline in the
        // globals is updated either way.
        switched = mdlBMECApi_setCurrentDiscipline(discipline);
        HVACGlobals_setDiscipline(discipline);
    }
    if (pSwitched != null)
        *pSwitched = switched;
    return true;
}

internal static unsafe void bmechCmd_setActiveDiscipline(ushort discipline)
{
    bmechCmd_switchDiscipline(null, discipline, false);
}

/// <summary>
/// A nonzero status from twy restarts the default command before it is returned, so callers only
/// need to stop on a nonzero result.
/// </summary>
internal static unsafe int hvacCmd_checkStart(uint tfCheckFlags, bool bAllowIn2D)
{
    int status = (int)twy(tfCheckFlags, true, null);
    if (0 != status)
    {
        mdlState_startDefaultCommand();
        return status;
    }
    return 0;
}

internal static void hvacCmd_deferHilite()
{
    mdlBMECApi_deferHiliteDatum();
}

internal static void hvacCmd_startDefault()
{
    mdlState_startDefaultCommand();
}

internal static unsafe void hvacCmd_closeCommandQueueDialog()
{
    // The dialog is closed only when mdlDialog_find returns an open instance; a missing dialog is
    // not an error.
    MSDialog* dialog = mdlDialog_find(2112, null);
    if (dialog != null)
        mdlDialog_closeCommandQueue(dialog);
}

internal static unsafe void hvacCmd_ignoreKeyin(char* unparsed)
{
}

internal static unsafe void* HVACGlobals_getLibraryDesc()
{
    return mdlHvacLib_getDesc();
}

internal static unsafe hvacglobals* HVACGlobals_get()
{
    return lpd;
}

/// <summary>
/// lpd is nulled even if it was already null, so a repeated call is harmless, but every later
/// HVACGlobals getter or setter then dereferences null.
/// </summary>
internal static unsafe void HVACGlobals_free()
{
    if (lpd != null)
        dlmSystem_mdlFree(lpd);
    lpd = null;
}

/// <summary>
/// Copies the whole struct by value into the block at lpd, so the caller keeps ownership of globals
/// and may free it afterwards, as hvacPrefs_apply does.
/// </summary>
internal static unsafe void HVACGlobals_set(hvacglobals* globals)
{
    *lpd = *globals;
}

internal static unsafe ushort HVACGlobals_getDiscipline()
{
    return lpd->discipline;
}

internal static unsafe void HVACGlobals_setDiscipline(ushort discipline)
{
    lpd->discipline = discipline;
}

internal static unsafe BreakTypeEnum HVACGlobals_getBreakType()
{
    return lpd->breakType;
}

/// <summary>
/// The first bit of bitmask1 marks preferences that were read in.
/// </summary>
internal static unsafe bool HVACGlobals_getPrefsInitialized()
{
    return 0 != (lpd->bitmask1 & 0x1);
}

internal static unsafe DisciplineSwitchCapacityEnum HVACGlobals_getSwitchCapacity()
{
    return lpd->switchCapacity;
}

internal static DisciplineSwitchCapacityEnum HVACGlobals_getAllowDisciplineSwitchCapacity()
{
    return HVACGlobals_getSwitchCapacity();
}

internal static unsafe void hvacGraph_collectSameSizeConnections(void* pGraph, resizeconnections* pConnections, ulong sourceId, Bentley.DgnPlatform.DgnModelRef* srcModelRef, bool bUseConnectedFittingSize)
{
    // The two extra arguments to szx are fixed here as null and false; only the fitting-size flag
    // comes from the caller.
    szx(pGraph, pConnections, sourceId, srcModelRef, null, bUseConnectedFittingSize, false);
}

/// <summary>
/// The old run value is given to the formatter with the text, so the formatter can fall back on it
/// when the text has no run part; both results come from that one parse.
/// </summary>
internal static unsafe void convertRiseRunFormatToInternalValue(double* riseValue, double* runValue, char* mbRiseRunStr, double oldRunValue)
{
    RiseRunFormatter formatter = new RiseRunFormatter();
    string riseRunString = formatter.ConvertToString(mbRiseRunStr);
    formatter.SetRiseRunString(riseRunString, oldRunValue);
    *riseValue = formatter.GetRiseValue();
    *runValue = formatter.GetRunValue();
}

/// <summary>
/// length is the size of the caller's buffer, which ConvertToChar uses to bound what it writes.
/// </summary>
internal static unsafe void convertInternalValueToRiseRunFormat(char* mbRiseRunStr, int length, double riseValue, double runValue)
{
    RiseRunFormatter formatter = new RiseRunFormatter();
    formatter.SetRiseValue(riseValue);
    formatter.SetRunValue(runValue);
    string riseRunString = formatter.GetRiseRunString();
    formatter.ConvertToChar(mbRiseRunStr, length, riseRunString);
}

internal static double getCurrentRadius()
{
    string value = Bentley.Plant.StandardPreferences.DlgStandardPreference.GetPreferenceValue("NOMINAL_DIAMETER");
    // An empty preference gives 0. Any other text goes to double.Parse, which throws on
    // non-numeric text and parses with the current culture.
    if ("" != value)
        return double.Parse(value);
    return 0d;
}

internal static bool inHVACDiscipline()
{
    B.NetworkSystemInfo sysInfo = B.BMECApi.Instance.NetworkSysInfo;
    return Bentley.Building.Mechanical.Components.BMdDiscipline.HVAC == sysInfo.DisciplineEnum;
}

internal static unsafe Bentley.ECN.IUICommand.EditActionPriority bmechEditAction_getPriority(BMechEditAction* action)
{
    return (Bentley.ECN.IUICommand.EditActionPriority)1000;
}

internal static unsafe Bentley.BentleyStatus bmechEditAction_doAction(BMechEditAction* action, Bentley.ECN.IAUIDataContext* instance)
{
    tcf(action);
    return Bentley.BentleyStatus.SUCCESS;
}

internal static unsafe void hvacApp_onModelChanged(Bentley.DgnPlatform.DgnModelRef* modelRef, ModelChangeType changeTypeId)
{
}

/// <summary>
/// Always returns false once cleanup is finished.
/// </summary>
internal static bool hvacApp_onUnload(UnloadProgramReason unloadType)
{
    // This check must run before HVACGlobals_free, because reading the initialized bit
    // dereferences lpd, which the free sets to null.
    if (HVACGlobals_getPrefsInitialized() && UnloadReasonSkipPrefs != unloadType && UnloadReasonSkipPrefsTerminated != unloadType)
        hvacUtil_writePrefs();

    HVACGlobals_free();
    tzm(false);
    mdlBMechDiscipline_free();
    return false;
}

internal static unsafe void hvacApp_main(int argc, char** argv)
{
}

internal static unsafe void hvacCmd_sendInitialCommand(void* cmdWindow)
{
    uae(null);
    mdlInput_sendCommand(75153818781745152ul, null, (MSInputQueuePos)(-1), mdlSystem_getCurrTaskID(), 12);
}

internal static void hvacApp_emptyHookA()
{
}

internal static void hvacApp_emptyHookB()
{
}

internal static unsafe void hvacCmd_stretchDuct(char* wc)
{
    // In single-shot state the stretch is skipped altogether.
    if (!mdlState_checkSingleShot())
        hvacManip_stretchDuct(wc);
}

internal static unsafe void hvacCmd_restartCommand(char* wc)
{
    mdlState_restartCurrentCommand();
}

internal static unsafe void hvacCmd_reset(char* wc)
{
    tev();
}

/// <summary>
/// teu(true) runs only when the element at the current locate position is not already selected; the
/// cursor is reset in both cases.
/// </summary>
internal static unsafe void hvacCmd_selectionDataPoint(Bentley.DPoint3d* pPoint, int view)
{
    uint filePos = mdlLocate_getCurrHeaderFilePos();
    Bentley.DgnPlatform.DgnModelRef* modelRef = mdlLocate_getCurrModelRef();
    if (!mdlSelect_isElementSelected(filePos, modelRef))
        teu(true);
    mdlView_defaultCursor();
}

internal static unsafe void hvacManip_breakDuct()
{
    BreakTypeEnum breakType = HVACGlobals_getBreakType();
    // Each branch follows one pattern: get a block from tvf, construct the tool in it, and hand
    // the block back to tvg with the same size only if construction throws. A break type outside
    // the three values starts no tool.
    if (breakType == BreakTypeEnum.BreakType_Dynamic)
    {
        // The size passed to tvf must equal the one passed to tvg in the finally block; changing
        // one without the other breaks the pairing.
        DynamicBreakTool* memory = (DynamicBreakTool*)tvf(376ul);
        DynamicBreakTool* tool;
        bool constructed = false;
        try
        {
            tool = memory != null ? thi(memory) : null;
            constructed = true;
        }
        finally
        {
            // constructed is still false only when thi threw, so the block is returned just on
            // that path and the exception then continues.
            if (!constructed)
                tvg(memory, 376ul);
        }
        // If tvf returned null, tool is null and tvj receives null.
        tvj((Bentley.DgnPlatform.DgnTool*)tool);
    }
    else if (breakType == BreakTypeEnum.BreakType_Standard)
    {
        StandardBreakTool* memory = (StandardBreakTool*)tvf(320ul);
        StandardBreakTool* tool;
        bool constructed = false;
        try
        {
            tool = memory != null ? thq(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                tvg(memory, 320ul);
        }
        tvj((Bentley.DgnPlatform.DgnTool*)tool);
    }
    else if (breakType == BreakTypeEnum.BreakType_MergeColinear)
    {
        MergeColinearTool* memory = (MergeColinearTool*)tvf(312ul);
        MergeColinearTool* tool;
        bool constructed = false;
        try
        {
            tool = memory != null ? thy(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                tvg(memory, 312ul);
        }
        tvj((Bentley.DgnPlatform.DgnTool*)tool);
    }
}

internal static unsafe void hvacManip_joinDuct()
{
    // Uses the same get-construct-release pattern as the break tools, with 384 on both sides of
    // the pairing.
    JoinTool* memory = (JoinTool*)tvf(384ul);
    JoinTool* tool;
    bool constructed = false;
    try
    {
        tool = memory != null ? tha(memory) : null;
        constructed = true;
    }
    finally
    {
        if (!constructed)
            tvg(memory, 384ul);
    }
    tvj((Bentley.DgnPlatform.DgnTool*)tool);
}

internal static unsafe void hvacManip_applySlope()
{
    // Uses the same pattern again with 400; the size must match the tvg call below.
    SlopeTool* memory = (SlopeTool*)tvf(400ul);
    SlopeTool* tool;
    bool constructed = false;
    try
    {
        tool = memory != null ? uao(memory) : null;
        constructed = true;
    }
    finally
    {
        if (!constructed)
            tvg(memory, 400ul);
    }
    tvj((Bentley.DgnPlatform.DgnTool*)tool);
}

/// <summary>
/// Existing support relationships of oldInstance are deleted in one commit, then re-added from the
/// same objects with the old endpoint replaced by newInstance. Null instances or a null
/// relationship collection end the call without changes.
/// </summary>
internal static void transferSupportRelationships(IECInstance newInstance, IECInstance oldInstance)
{
    if (null == newInstance || null == oldInstance)
        return;

    B.BMECApi api = B.BMECApi.Instance;
    IECRelationshipInstanceCollection relationships = api.FindRelationshipInstancesFor(oldInstance, "DEVICE_HAS_SUPPORT", RelatedInstanceDirection.Forward);
    if (null == relationships)
        return;

    // Deletions are committed before the new relationships are added, and the set is cleared so
    // the same ChangeSet holds only additions in the second pass.
    ChangeSet changeSet = new ChangeSet(false);
    foreach (IECRelationshipInstance relationship in relationships)
        changeSet.Add(relationship, ChangeSetElementState.Deleted);

    if (0 != changeSet.Count)
        api.Persistence.CommitChangeSet(changeSet);
    changeSet.Clear();

    foreach (IECRelationshipInstance relationship in relationships)
    {
        if (!api.InstanceDefinedAsClass(relationship, "DEVICE_HAS_SUPPORT", true))
            continue;

        // A new InstanceId is given before the relationship is re-added as New, so it is not added
        // under the ID that was just deleted.
        relationship.InstanceId = "new relationship";
        // Only relationships that name oldInstance as source or target are re-added, with that end
        // pointing at newInstance; any others are dropped after the delete.
        if (relationship.Source.InstanceId == oldInstance.InstanceId)
        {
            relationship.Source = newInstance;
            changeSet.Add(relationship, ChangeSetElementState.New);
        }
        else if (relationship.Target.InstanceId == oldInstance.InstanceId)
        {
            relationship.Target = newInstance;
            changeSet.Add(relationship, ChangeSetElementState.New);
        }
    }

    if (0 != changeSet.Count)
        api.Persistence.CommitChangeSet(changeSet);
    ((IDisposable)changeSet).Dispose();
}

internal static void setupFastenerUtility(B.BMECObject object1, B.BMECObject object2)
{
    // Reference components and the cache are cleared first, so each call starts the utility with
    // exactly one reference component.
    B.FastenerPlacementUtility fastenerUtil = B.BMECApi.Instance.FastenerPlacementUtil;
    fastenerUtil.ClearRefComponents();
    fastenerUtil.Cache.Clear();
    // When object2 has element type 1, wafered adjustment is turned on and object1 becomes the
    // reference; otherwise object2 is the reference without that adjustment.
    if ((Bentley.Building.Mechanical.Components.BMdElementType)1 != object2.ElementType)
    {
        fastenerUtil.WaferedAdjustment = false;
        fastenerUtil.AddRefComponent(object2);
    }
    else
    {
        fastenerUtil.WaferedAdjustment = true;
        fastenerUtil.AddRefComponent(object1);
    }
}

internal static unsafe int copyPortEndPreps(void* pTarget, void* pSource)
{
    B.BMECObject source = tgh(pSource);
    B.BMECObject target = tgh(pTarget);
    // Copies only between two HVAC objects of the same EC class, so both are expected to have
    // matching port lists.
    if (Bentley.Building.Mechanical.Components.BMdDiscipline.HVAC == source.NetworkSysInfo.DisciplineEnum
        && Bentley.Building.Mechanical.Components.BMdDiscipline.HVAC == target.NetworkSysInfo.DisciplineEnum
        && source.Instance.ClassDefinition.Name == target.Instance.ClassDefinition.Name)
    {
        // The loop bound comes from the target; source.Ports is indexed with the same i, so it
        // needs at least as many ports.
        int portCount = target.Ports.Count;
        for (int i = 0; i < portCount; i++)
        {
            target.Ports[i].Instance["END_PREPARATION"].StringValue = source.Ports[i].Instance["END_PREPARATION"].StringValue;
            target.Ports[i].Instance["END_PREPARATION_LENGTH"].StringValue = source.Ports[i].Instance["END_PREPARATION_LENGTH"].StringValue;
            target.Ports[i].Instance["END_PREPARATION_SIZE"].StringValue = source.Ports[i].Instance["END_PREPARATION_SIZE"].StringValue;
        }
    }
    return 32768;
}

internal static unsafe void standardBreakTool_setupAndPrompt(StandardBreakTool* tool)
{
    ubf((Bentley.DgnPlatform.DgnElementSetTool*)tool);
    mdlOutput_rscPrintf(2, 0u, 200, 213);
}

internal static unsafe void mergeColinearTool_onCleanup(MergeColinearTool* tool)
{
}

internal static unsafe void mergeColinearTool_setupAndPrompt(MergeColinearTool* tool)
{
    ubf((Bentley.DgnPlatform.DgnElementSetTool*)tool);
    mdlOutput_rscPrintf(2, 0u, 200, 222);
}

internal static unsafe int manipTool_onElementModify(ManipTool* tool, Bentley.DgnPlatform.EditElementHandle* el)
{
    return 0;
}

internal static unsafe Bentley.DgnPlatform.DgnElementSetTool.UsesSelection slopeTool_allowSelection(SlopeTool* tool)
{
    return Bentley.DgnPlatform.DgnElementSetTool.UsesSelection.USES_SS_Required;
}

internal static unsafe bool slopeTool_needAcceptPoint(SlopeTool* tool)
{
    return true;
}

internal static unsafe bool slopeTool_wantDynamics(SlopeTool* tool)
{
    return false;
}

internal static unsafe void slopeTool_onCleanup(SlopeTool* tool)
{
}

/// <summary>
/// Accepts "rise" or "rise:run", where each side may be a fraction. Example: "1/2:12" gives rise
/// 0.5 and run 12; "3" gives rise 3 and run 0. Any part that fails TryParse stays 0.
/// </summary>
internal static void parseRiseRunString(ref double riseValue, ref double runValue, string rrString)
{
    double rise = 0d;
    double run = 0d;
    if (rrString.Contains(":"))
    {
        // Only parts[0] and parts[1] are read, so extra separators after the first field pair are
        // ignored.
        string[] parts = rrString.Split(':', '\u0002');
        if (parts[0].Contains("/"))
        {
            double numerator = 0d;
            double denominator = 0d;
            string[] fraction = parts[0].Split('/', '\u0002');
            double.TryParse(fraction[0], out numerator);
            double.TryParse(fraction[1], out denominator);
            // A zero or unparsed denominator leaves the value at 0 rather than dividing, so
            // "1/0:12" gives rise 0 and run 12.
            if (Math.Abs(denominator) > 0d)
                rise = numerator / denominator;
        }
        else
        {
            double.TryParse(parts[0], out rise);
        }

        if (parts[1].Contains("/"))
        {
            double numerator = 0d;
            double denominator = 0d;
            string[] fraction = parts[1].Split('/', '\u0002');
            double.TryParse(fraction[0], out numerator);
            double.TryParse(fraction[1], out denominator);
            if (Math.Abs(denominator) > 0d)
                run = numerator / denominator;
        }
        else
        {
            double.TryParse(parts[1], out run);
        }
    }
    else
    {
        // Without a colon the whole text is read as rise and run stays 0.
        double.TryParse(rrString, out rise);
    }
    riseValue = rise;
    runValue = run;
}

/// <summary>
/// Returns null for key -1, for an object not in the cache, and for an object whose element type is
/// not 2.
/// </summary>
internal static ICorneringOption getCorneringOption(int objectKey, bool usePipeBend, bool trimElbows)
{
    if (-1 == objectKey)
        return null;

    B.BMECApi api = B.BMECApi.Instance;
    B.BMECObject bmecObject = api.ObjectCache.Find(objectKey);
    if (null == bmecObject || (Bentley.Building.Mechanical.Components.BMdElementType)2 != bmecObject.ElementType)
        return null;

    IECInstance instance = bmecObject.Instance;
    // An elbow option is built unless the class is PIPE_BEND or usePipeBend is set; either one
    // leads to a bend option.
    if (!("PIPE_BEND" == bmecObject.ClassName) && !usePipeBend)
    {
        ElbowCorneringOption elbowOption = new ElbowCorneringOption();
        IECPropertyValue classNameValue = instance.FindPropertyValue("EC_CLASS_NAME", false, false, false);
        if (null != classNameValue && !classNameValue.IsNull && !string.IsNullOrEmpty(classNameValue.StringValue))
        {
            string elbowType = api.FittingManager.GetElbowTypeForBendClassFromRules(classNameValue.StringValue);
            // RadiusType falls back to index 0 when there is no class name or the rules give no
            // elbow type.
            if (string.IsNullOrEmpty(elbowType))
                elbowOption.RadiusType = 0;
            else
                elbowOption.RadiusType = api.FittingManager.GetElbowRadiusTypeIndex(elbowType);
        }
        else
        {
            elbowOption.RadiusType = 0;
        }

        elbowOption.PlaceTrimmed = trimElbows;
        if (elbowOption.PlaceTrimmed)
        {
            IECPropertyValue angleValue = instance.GetPropertyValue("ANGLE");
            // This is a text comparison, so only the exact string "90" keeps the default stock
            // elbow; any other angle text, such as "45", selects STOCKELBOW_45.
            if ("90" != angleValue.StringValue)
                elbowOption.StockElbow = StockElbowEnum.STOCKELBOW_45;
        }
        return elbowOption;
    }

    // Each bend value is set only when its property is present; otherwise it keeps the
    // BendCorneringOption default. NOMINAL_DIAMETER is the value placed in Radius.
    BendCorneringOption bendOption = new BendCorneringOption();
    IECPropertyValue propertyValue = instance.GetPropertyValue("BEND_POINT_RADIUS");
    if (null != propertyValue)
        bendOption.RadiusFactor = propertyValue.DoubleValue;
    propertyValue = instance.GetPropertyValue("NOMINAL_DIAMETER");
    if (null != propertyValue)
        bendOption.Radius = propertyValue.DoubleValue;
    propertyValue = instance.GetPropertyValue("LENGTH_TO_BEND");
    if (null != propertyValue)
        bendOption.LengthToBend = propertyValue.DoubleValue;
    propertyValue = instance.GetPropertyValue("LENGTH_AFTER_BEND");
    if (null != propertyValue)
        bendOption.LengthAfterBend = propertyValue.DoubleValue;
    return bendOption;
}

internal static void hvacUtil_createDefaultHints()
{
}

internal static unsafe bool hvacUtil_isDuct(Bentley.DgnPlatform.MSElementDescr* pEd)
{
    return HvacTypeEnum.HVAC_DUCT == mdlHvacElmdscr_getElementType(pEd);
}

internal static unsafe bool hvacUtil_isFlex(Bentley.DgnPlatform.MSElementDescr* pEd)
{
    return HvacTypeEnum.HVAC_FLEX == mdlHvacElmdscr_getElementType(pEd);
}

internal static unsafe bool hvacUtil_isFitting(Bentley.DgnPlatform.MSElementDescr* pEd)
{
    return HvacTypeEnum.HVAC_FITTING == mdlHvacElmdscr_getElementType(pEd);
}

internal static BMECH_FenceModeEnum hvacUtil_getFenceMode()
{
    // Lock 512 is checked first, then 511, and lock 513 picks between each pair. For example, 512
    // off, 511 on and 513 on give ClipOut, while all three off give None.
    if (mdlParams_getLock(512) != 0)
        return mdlParams_getLock(513) == 0 ? BMECH_FenceModeEnum.BMECH_FenceMode_Inside : BMECH_FenceModeEnum.BMECH_FenceMode_Volume;

    if (mdlParams_getLock(511) != 0)
        return mdlParams_getLock(513) == 0 ? BMECH_FenceModeEnum.BMECH_FenceMode_Overlap : BMECH_FenceModeEnum.BMECH_FenceMode_ClipOut;

    return mdlParams_getLock(513) == 0 ? BMECH_FenceModeEnum.BMECH_FenceMode_None : BMECH_FenceModeEnum.BMECH_FenceMode_ClipIn;
}
}
