/*
 * Calls the HVAC add-in's keyins, native hooks and helper functions against the simulated host. It
 * checks their effects through the session log, the host allocator, the object cache and the
 * shared globals reached through Started.Globals. Reset runs before the session starts and again
 * after it ends, restoring the allocator budget, locks, preferences, selection, fence, network
 * discipline, relationship store, fitting rules, fastener utility and cached objects, so state
 * does not carry from one test to the next. Many tests work on raw pointers in unsafe code and
 * free the native blocks they cause to be allocated, such as installed tools. Log-based tests note
 * the log count first and compare only the lines that follow.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical;
using Bentley.Building.Mechanical.Api;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Bentley.Plant.StandardPreferences;
using Xunit;
using D = Bentley.DgnPlatform;

namespace Mechanical.Tests
{
    // Every test runs on the loaded add-in and a clean host state.
    public sealed class HvacModuleTests : IDisposable
    {
        /// <summary>
        /// The three port end-preparation properties that copyPortEndPreps is checked on.
        /// </summary>
        static readonly string[] Preps = { "END_PREPARATION", "END_PREPARATION_LENGTH", "END_PREPARATION_SIZE" };
        static readonly BMECApi Api = BMECApi.Instance;
        /// <summary>
        /// Captured when the test object is built, before the constructor body runs, so Reset can
        /// restore the allocator budget after a test lowers it.
        /// </summary>
        readonly long _available = Memory.Available;
        readonly Started _start;

        public HvacModuleTests()
        {
            Reset();
            _start = new Started();
        }

        public void Dispose()
        {
            _start.Dispose();
            Reset();
        }

        unsafe void Reset()
        {
            Memory.Available = _available;
            Session.Locks.Clear();
            Session.SingleShot = false;
            Session.ModelFlags = 0;
            Session.Preferences.Clear();
            Locate.Selected.Clear();
            mdlSelect.Active = false;
            MdlFence.Defined = false;
            Api.NetworkSysInfo = new NetworkSystemInfo(BMdDiscipline.HVAC);
            Api.Persistence.Relationships.Clear();
            Api.FittingManager.ElbowRadiusTypes.Clear();
            Api.FittingManager.ElbowTypeRules.Clear();
            Api.FastenerPlacementUtil.ClearRefComponents();
            Api.FastenerPlacementUtil.Cache.Clear();
            Api.FastenerPlacementUtil.WaferedAdjustment = false;
            // The cache keys the cornering tests use are given null entries here.
            foreach (int key in new[] { -1, 700, 901 })
                Api.ObjectCache.Add(key, null);
            // The radius test relies on this preference being absent unless it sets it itself.
            DlgStandardPreference.Values.Remove("NOMINAL_DIAMETER");
        }

        /// <summary>
        /// Turns the active tool, cast to IntPtr, into the native pointer that the Memory helpers
        /// inspect and free.
        /// </summary>
        static unsafe void* ActiveNative()
        {
            return ((IntPtr)DgnTool.ActiveTool).ToPointer();
        }

        [Theory]
        [InlineData("hvacManip_breakDuct", 0, "DynamicBreakTool", 376)]
        [InlineData("hvacManip_breakDuct", 1, "StandardBreakTool", 320)]
        [InlineData("hvacManip_breakDuct", 2, "MergeColinearTool", 312)]
        [InlineData("hvacManip_joinDuct", 0, "JoinTool", 384)]
        [InlineData("hvacManip_applySlope", 0, "SlopeTool", 400)]
        public unsafe void ManipKeyinsInstallTheirTool(string keyin, int breakType, string kind, int size)
        {
            // The break type in the shared globals selects which tool the breakDuct keyin
            // installs.
            _start.Globals->breakType = (BreakTypeEnum)breakType;
            Session.RunKeyin(keyin);
            // The allocator records a kind and a byte size for each block, and together they
            // identify which native tool was built.
            Assert.Equal(kind, Memory.KindOf(ActiveNative()));
            Assert.Equal((ulong)size, Memory.SizeOf(ActiveNative()));
            // The tool is freed, and with the budget at 0 the next allocation fails, so running
            // the same keyin again is expected to leave a zero active tool.
            Memory.Free(ActiveNative());
            Memory.Available = 0;
            Session.RunKeyin(keyin);
            Assert.Equal((object)IntPtr.Zero, DgnTool.ActiveTool);
        }

        [Fact]
        public unsafe void UnknownBreakTypeKeepsTheActiveTool()
        {
            Session.RunKeyin("hvacManip_joinDuct");
            object before = DgnTool.ActiveTool;
            // No tool matches break type 7, so the keyin leaves the join tool in place; that tool
            // is freed afterwards.
            _start.Globals->breakType = (BreakTypeEnum)7;
            Session.RunKeyin("hvacManip_breakDuct");
            Assert.Equal(before, DgnTool.ActiveTool);
            Memory.Free(ActiveNative());
        }

        [Fact]
        public unsafe void ToolHooksAnswerAsWritten()
        {
            // Only log lines written after this mark are compared.
            int mark = Session.Log.Count;
            Module1.standardBreakTool_setupAndPrompt(null);
            Module1.mergeColinearTool_setupAndPrompt(null);
            // Each setup hook logs ubf and then its own prompt message. The slope hooks below
            // require a selection set, need an accept point and show no dynamics.
            Assert.Equal(new[] { "ubf", "message: 200/213", "ubf", "message: 200/222" }, Session.Log.Skip(mark));
            Assert.Equal(D.DgnElementSetTool.UsesSelection.USES_SS_Required, Module1.slopeTool_allowSelection(null));
            Assert.True(Module1.slopeTool_needAcceptPoint(null));
            Assert.False(Module1.slopeTool_wantDynamics(null));
            Assert.Equal(0, Module1.manipTool_onElementModify(null, null));
        }

        [Theory]
        [InlineData("hvacCmd_restartCommand")]
        [InlineData("hvacCmd_reset")]
        public void RestartAndResetRestartTheTool(string keyin)
        {
            Session.RunKeyin("HookupTool");
            object before = DgnTool.ActiveTool;
            // Both keyins replace the hookup tool with a fresh instance of the same type.
            Session.RunKeyin(keyin);
            Assert.IsType<HookupTool>(DgnTool.ActiveTool);
            Assert.NotSame(before, DgnTool.ActiveTool);
        }

        [Theory]
        [InlineData("hvacCmd_stretchDuct 5", false, "hvacManip_stretchDuct")]
        [InlineData("hvacCmd_stretchDuct 5", true)]
        [InlineData("hvacCmd_startDefault", false, "default command started")]
        [InlineData("hvacCmd_deferHilite", false, "mdlBMECApi_deferHiliteDatum")]
        [InlineData("hvacCmd_ignoreKeyin any text", false)]
        public void CommandKeyinsRunWhatTheyName(string keyin, bool singleShot, params string[] expected)
        {
            // In single-shot mode the stretch keyin logs only its own echo and runs nothing more.
            Session.SingleShot = singleShot;
            int mark = Session.Log.Count;
            Session.RunKeyin(keyin);
            // Every row expects the keyin echo first. ignoreKeyin and the single-shot stretch add
            // nothing after it.
            Assert.Equal(new[] { "keyin: " + keyin }.Concat(expected), Session.Log.Skip(mark));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public unsafe void CloseCommandQueueOnlyWhenOpen(bool open)
        {
            // A second dialog is opened so the test can show that only 2112 is affected.
            void* other = Dialogs.Open(2113);
            if (open)
                Dialogs.Open(2112);
            Session.RunKeyin("hvacCmd_closeCommandQueueDialog");
            // 2112 is gone either way and 2113 is untouched; a close is logged only when 2112 was
            // open.
            Assert.True(null == Dialogs.Find(2112) && other == Dialogs.Find(2113));
            Assert.Equal(open, Session.Log.Contains("dialog closed: 2112"));
            Dialogs.Close(other);
        }

        [Theory]
        [InlineData(0x1u, 0x2)]
        [InlineData(0x3u, 0)]
        public void CheckStartRestartsOnAMissingFlag(uint modelFlags, int status)
        {
            Session.ModelFlags = modelFlags;
            // Required flags 0x3 against model flags 0x1 leave 0x2 unset. The test expects 0x2
            // back as the status and a restart of the default command; with both flags set, the
            // status is 0 and nothing restarts.
            Assert.Equal(status, Module1.hvacCmd_checkStart(0x3u, false));
            Assert.Equal(0 != status, Session.Log.Contains("default command started"));
        }

        [Fact]
        public unsafe void SetActiveDisciplineKeyinSwitches()
        {
            // The capacity must allow switching for the keyin's argument to take effect.
            _start.Globals->switchCapacity = DisciplineSwitchCapacityEnum.BMECH_DSC_ALWAYS;
            Session.RunKeyin("bmechCmd_setActiveDiscipline 1");
            // Discipline 1 shows as PLANT in the network info and as 1 in the globals.
            Assert.Equal(BMdDiscipline.PLANT, Api.NetworkSysInfo.DisciplineEnum);
            Assert.Equal(1, (int)_start.Globals->discipline);
        }

        [Fact]
        public unsafe void SetActiveDisciplineKeyinIgnoresATextThatIsNoNumber()
        {
            _start.Globals->switchCapacity = DisciplineSwitchCapacityEnum.BMECH_DSC_ALWAYS;
            _start.Globals->discipline = 0;
            // A non-numeric argument leaves both the network info and the globals on HVAC,
            // discipline 0.
            Session.RunKeyin("bmechCmd_setActiveDiscipline x");
            Assert.Equal(BMdDiscipline.HVAC, Api.NetworkSysInfo.DisciplineEnum);
            Assert.Equal(0, (int)_start.Globals->discipline);
        }

        // switchedAfter 0x55: *pSwitched is left unwritten.
        [Theory]
        [InlineData(0, 0, 1, false, false, 0x55, 0)]
        [InlineData(2, 0, 1, false, true, 1, 1)]
        [InlineData(0, 0, 0, false, true, 0, 0)]
        [InlineData(0, 1, 1, true, true, 1, 1)]
        public unsafe void SwitchFollowsCapacityAndForce(int capacity, int current, int discipline, bool forced, bool result, int switchedAfter, int after)
        {
            // With capacity 0, a switch from 0 to 1 is refused and *pSwitched is not written;
            // capacity 2 allows it. Asking for the current discipline returns true with *pSwitched
            // 0, unless forced, which reports 1.
            _start.Globals->switchCapacity = (DisciplineSwitchCapacityEnum)capacity;
            _start.Globals->discipline = (ushort)current;
            byte switched = 0x55;
            Assert.Equal(result, Module1.bmechCmd_switchDiscipline((bool*)&switched, (ushort)discipline, forced));
            Assert.Equal(switchedAfter, switched);
            Assert.Equal(after, (int)_start.Globals->discipline);
            Assert.Equal((BMdDiscipline)after, Api.NetworkSysInfo.DisciplineEnum);
            // inHVACDiscipline is true only while discipline 0 is active.
            Assert.Equal(0 == after, Module1.inHVACDiscipline());
        }

        [Fact]
        public unsafe void HostHooksAnswerAsWritten()
        {
            // The locate state supplies the file position and the model that the data-point hook
            // reports.
            Locate.CurrentFilePos = 42;
            Locate.CurrentModelRef = (D.DgnModelRef*)8;
            // Called twice: the element is reported once, and the default cursor is restored on
            // both calls.
            Session.SelectionDataPointHook(null, 0);
            Session.SelectionDataPointHook(null, 0);
            Assert.Equal(1, Session.Log.Count(l => l == "element selected: 42"));
            Assert.Equal(2, Session.Log.Count(l => l == "mdlView_defaultCursor"));
            // After the command-window and model-changed hooks, the last log line is the command
            // sent to Mechanical.
            Session.CommandWindowHook(null);
            Session.ModelChangedHook(null, 1);
            Assert.Equal("command sent: 0x010B000000000000 to Mechanical", Session.Log.Last());
        }

        [Theory]
        [InlineData(1, 0, true)]
        [InlineData(2, 0, false)]
        [InlineData(1, 4, false)]
        [InlineData(1, -3, false)]
        public unsafe void UnloadWritesPrefsUnlessSkipped(int bitmask1, int reason, bool written)
        {
            hvacglobals* globals = _start.Globals;
            // Preferences are written only in the row with bitmask1 1 and reason 0. Any other
            // bitmask, or any nonzero reason including a negative one, skips them.
            globals->bitmask1 = bitmask1;
            AddIn.Unload(reason);
            Assert.Equal(written, Session.Preferences.ContainsKey("HVAC"));
            // Every row expects lpd cleared and the globals block freed.
            Assert.True(null == Module1.lpd && !Memory.IsLive(globals));
        }

        [Fact]
        public unsafe void PrefsApplyCopiesAndFrees()
        {
            hvacglobals* globals = _start.Globals;
            // A pending preferences block is allocated and installed as lkp. Applying it copies it
            // into the existing lpd block, frees it and clears lkp.
            hvacglobals* pending = (hvacglobals*)Memory.Allocate((ulong)sizeof(hvacglobals));
            pending->breakType = BreakTypeEnum.BreakType_MergeColinear;
            Module1.lkp = pending;
            Module1.hvacPrefs_apply(0);
            Assert.True(globals == Module1.lpd && Memory.IsLive(globals));
            Assert.Equal(BreakTypeEnum.BreakType_MergeColinear, globals->breakType);
            Assert.True(null == Module1.lkp && !Memory.IsLive(pending));
        }

        [Theory]
        [InlineData(2004, true)]
        [InlineData(2003, false)]
        public unsafe void PrefsCloseSavesOnOk(int listId, bool saved)
        {
            hvacglobals* pending = (hvacglobals*)Memory.Allocate((ulong)sizeof(hvacglobals));
            Module1.lkp = pending;
            // List 2004 saves the HVAC preferences and starts the default command, 2003 does
            // neither, and both free the pending block.
            Module1.hvacPrefs_close(listId);
            Assert.Equal(saved, Session.Preferences.ContainsKey("HVAC"));
            Assert.Equal(saved, Session.Log.Contains("default command started"));
            Assert.True(null == Module1.lkp && !Memory.IsLive(pending));
        }

        // The converter keeps the old run, 5, without a ':'.
        [Theory]
        [InlineData("1:2", 1, 2)]
        [InlineData("3/4:1/2", 0.75, 0.5)]
        [InlineData("3/0:1/0", 0, 0)]
        [InlineData("2", 2, 0)]
        public unsafe void RiseRunTextGivesRiseAndRun(string text, double rise, double run)
        {
            // Starting at 9 shows whether parseRiseRunString writes each output.
            double parsedRise = 9, parsedRun = 9, convertedRise, convertedRun;
            Module1.parseRiseRunString(ref parsedRise, ref parsedRun, text);
            // The text is pinned so it can be passed as a native character pointer.
            fixed (char* chars = text)
                Module1.convertRiseRunFormatToInternalValue(&convertedRise, &convertedRun, chars, 5);
            // Fractions are evaluated, so 3/4:1/2 gives 0.75 and 0.5. A zero denominator gives 0,
            // and a bare number is the rise, with the parser setting the run to 0.
            double[] expected = { rise, run, rise, text.Contains(":") ? run : 5 };
            Assert.Equal(expected, new[] { parsedRise, parsedRun, convertedRise, convertedRun });
        }

        [Theory]
        [InlineData(8, "1.5:2")]
        [InlineData(4, "1.5")]
        public unsafe void RiseRunTextIsCutToTheBuffer(int length, string expected)
        {
            // An eight-character stack buffer filled with x shows how far the converter writes.
            char* buffer = stackalloc char[8];
            for (int i = 0; i < 8; i++)
                buffer[i] = 'x';
            Module1.convertInternalValueToRiseRunFormat(buffer, length, 1.5, 2);
            // new string(char*) reads up to the terminator. With length 8 the whole of 1.5:2 fits;
            // with length 4 only 1.5 and its terminator fit, and the ratio part is dropped.
            Assert.Equal(expected, new string(buffer));
            // The character after the terminator is still x, so nothing is written past it.
            Assert.Equal('x', buffer[expected.Length + 1]);
        }

        /// <summary>
        /// Stores the instance at cache key 700 as element type 2, the setup under which these
        /// tests get an option back.
        /// </summary>
        static ICorneringOption Corner(ECInstance instance, bool usePipeBend, bool trim)
        {
            Api.ObjectCache.Add(700, new BMECObject(instance) { ElementType = (BMdElementType)2 });
            return Module1.getCorneringOption(700, usePipeBend, trim);
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(900)]
        [InlineData(901)]
        public void NoCorneringOptionWithoutAnElbow(int key)
        {
            // Key -1 holds a type-2 elbow yet yields no option, 900 has no entry, and 901 holds
            // type 3, so every row expects null.
            Api.ObjectCache.Add(-1, new BMECObject(new ECInstance("ELBOW")) { ElementType = (BMdElementType)2 });
            Api.ObjectCache.Add(901, new BMECObject(new ECInstance("ELBOW")) { ElementType = (BMdElementType)3 });
            Assert.Null(Module1.getCorneringOption(key, false, false));
        }

        [Theory]
        [InlineData("BEND_A", false, "45", 1, 0)]
        [InlineData("BEND_B", false, "45", 0, 0)]
        [InlineData(null, true, "45", 0, 1)]
        [InlineData(null, true, "90", 0, 0)]
        public void ElbowOptionFollowsRulesAndAngle(string ecClass, bool trim, string angle, int radiusType, int stock)
        {
            // RadiusType is an index into ElbowRadiusTypes. BEND_A maps to LONG, index 1, and a
            // class without a rule gets 0.
            Api.FittingManager.ElbowRadiusTypes.AddRange(new[] { "SHORT", "LONG" });
            Api.FittingManager.ElbowTypeRules["BEND_A"] = "LONG";
            ECInstance instance = new ECInstance("ELBOW");
            instance["EC_CLASS_NAME"].StringValue = ecClass;
            instance["ANGLE"].StringValue = angle;
            ElbowCorneringOption option = Assert.IsType<ElbowCorneringOption>(Corner(instance, false, trim));
            // PlaceTrimmed follows trim. The stock elbow value is 1 only in the trimmed 45-degree
            // row; it is 0 for the trimmed 90 and for both untrimmed rows.
            Assert.Equal(Tuple.Create(radiusType, trim, (StockElbowEnum)stock), Tuple.Create(option.RadiusType, option.PlaceTrimmed, option.StockElbow));
        }

        [Theory]
        [InlineData("PIPE_BEND", false)]
        [InlineData("ELBOW", true)]
        public void BendOptionTakesBendValues(string className, bool usePipeBend)
        {
            ECInstance instance = new ECInstance(className);
            string[] names = { "BEND_POINT_RADIUS", "NOMINAL_DIAMETER", "LENGTH_TO_BEND", "LENGTH_AFTER_BEND" };
            // The four properties get 1.5, 2.5, 3.5 and 4.5, which map to RadiusFactor, Radius,
            // LengthToBend and LengthAfterBend in that order.
            for (int i = 0; i < 4; i++)
                instance[names[i]].DoubleValue = i + 1.5;
            // A PIPE_BEND class gives a bend option without usePipeBend, and an ELBOW gives one
            // when usePipeBend is set.
            BendCorneringOption option = Assert.IsType<BendCorneringOption>(Corner(instance, usePipeBend, true));
            Assert.Equal(new[] { 1.5, 2.5, 3.5, 4.5 }, new[] { option.RadiusFactor, option.Radius, option.LengthToBend, option.LengthAfterBend });
        }

        [Theory]
        [InlineData("new", "old", "new")]
        [InlineData(null, "old", "old")]
        [InlineData("new", null, "old")]
        public void SupportsMoveToTheNewInstance(string newId, string oldId, string owner)
        {
            var store = Api.Persistence.Relationships;
            Func<string, ECInstance> device = id => null == id ? null : new ECInstance("DEVICE") { InstanceId = id };
            ECInstance old = device("old"), support = device("support");
            // Three links share one support instance: the old device's support link, another
            // device's support link, and a DEVICE_HAS_PART link that must not move.
            store.Add(new ECRelationshipInstance("DEVICE_HAS_SUPPORT", old, support));
            store.Add(new ECRelationshipInstance("DEVICE_HAS_SUPPORT", device("other"), support));
            store.Add(new ECRelationshipInstance("DEVICE_HAS_PART", old, support));
            // Only when both the new and the old instance exist does the old device's support link
            // move to the new one; with either null, the store is unchanged.
            Module1.transferSupportRelationships(device(newId), null == oldId ? null : old);
            string[] links = { "DEVICE_HAS_PART:old", "DEVICE_HAS_SUPPORT:" + owner, "DEVICE_HAS_SUPPORT:other" };
            // Sorted ordinally so the comparison does not depend on store order.
            Assert.Equal(links, store.Select(r => r.ClassDefinition.Name + ":" + r.Source.InstanceId).OrderBy(s => s, StringComparer.Ordinal));
            // Targets always stay the support instance; only sources change.
            Assert.All(store, r => Assert.Same(support, r.Target));
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void FastenerReferenceFollowsType(int secondType, bool wafered)
        {
            FastenerPlacementUtility fasteners = Api.FastenerPlacementUtil;
            BMECObject first = new BMECObject(new ECInstance("FLANGE"));
            BMECObject second = new BMECObject(new ECInstance("VALVE")) { ElementType = (BMdElementType)secondType };
            // A stale reference, a cache entry and the opposite wafered flag show that setup
            // clears and sets all three.
            fasteners.AddRefComponent(new BMECObject(new ECInstance("STALE")));
            fasteners.Cache["stale"] = 1;
            fasteners.WaferedAdjustment = !wafered;
            Module1.setupFastenerUtility(first, second);
            // A second element of type 1 turns wafered adjustment on and makes the first element
            // the only reference. Type 2 turns it off and uses the second element.
            Assert.Equal(wafered, fasteners.WaferedAdjustment);
            Assert.Same(wafered ? first : second, Assert.Single(fasteners.RefComponents));
            Assert.Empty(fasteners.Cache);
        }

        static unsafe void* Handle(object target)
        {
            // Wraps a managed object in a GCHandle so it can be passed through a native pointer
            // parameter.
            return GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToPointer();
        }

        static BMECObject WithPorts(string className, string prep)
        {
            BMECObject bmecObject = new BMECObject(new ECInstance(className));
            for (int i = 0; i < 2; i++)
            {
                ECInstance port = new ECInstance("PORT");
                foreach (string name in Preps)
                    port[name].StringValue = null == prep ? null : prep + i + name;
                bmecObject.Ports.Add(new Port("P" + i, port));
            }
            return bmecObject;
        }

        [Theory]
        [InlineData("DUCT", 0, true)]
        [InlineData("TEE", 0, false)]
        [InlineData("DUCT", 1, false)]
        public unsafe void EndPrepsCopyWithinOneHvacClass(string targetClass, int targetDiscipline, bool copied)
        {
            BMECObject source = WithPorts("DUCT", "WELD"), target = WithPorts(targetClass, null);
            target.NetworkSysInfo = new NetworkSystemInfo((BMdDiscipline)targetDiscipline);
            // The return value is 32768 in every row. The preps are copied only between two DUCTs
            // with the target in discipline 0.
            Assert.Equal(32768, Module1.copyPortEndPreps(Handle(target), Handle(source)));
            for (int i = 0; i < 2; i++)
                foreach (string name in Preps)
                    Assert.Equal(copied ? "WELD" + i + name : null, target.Ports[i].Instance[name].StringValue);
        }

        [Theory]
        [InlineData(null, 0)]
        [InlineData("4", 4)]
        public void RadiusIsTheNominalDiameter(string value, double radius)
        {
            // Without the preference the radius is 0; with it, the radius is the preference's
            // numeric value.
            if (null != value)
                DlgStandardPreference.Values["NOMINAL_DIAMETER"] = value;
            Assert.Equal(radius, Module1.getCurrentRadius());
        }

        [Theory]
        [InlineData(1, true, false, false)]
        [InlineData(5, false, true, false)]
        [InlineData(2, false, false, true)]
        [InlineData(3, false, false, false)]
        public unsafe void HvacTypeQueries(int hvacType, bool duct, bool flex, bool fitting)
        {
            // hvacType 1 is a duct, 5 a flex, 2 a fitting, and 3 none of them.
            D.MSElementDescr descr = new D.MSElementDescr { hvacType = hvacType };
            Assert.Equal(new[] { duct, flex, fitting }, new[] { Module1.hvacUtil_isDuct(&descr), Module1.hvacUtil_isFlex(&descr), Module1.hvacUtil_isFitting(&descr) });
        }

        // Modes: 0 None, 1 Overlap, 2 Inside, 3 ClipIn, 4 ClipOut, 5 Volume.
        [Theory]
        [InlineData(0, 0, 0, 0)]
        [InlineData(0, 0, 1, 3)]
        [InlineData(1, 0, 0, 1)]
        [InlineData(1, 0, 1, 4)]
        [InlineData(1, 1, 0, 2)]
        [InlineData(1, 1, 1, 5)]
        public void FenceModeFollowsTheLocks(int lock511, int lock512, int lock513, int mode)
        {
            // With locks 511 and 512 off, the mode is None, or ClipIn when 513 is on. With 511 on,
            // 512 picks Inside over Overlap, and 513 turns these into Volume and ClipOut
            // respectively.
            Session.Locks[511] = lock511;
            Session.Locks[512] = lock512;
            Session.Locks[513] = lock513;
            Assert.Equal((BMECH_FenceModeEnum)mode, Module1.hvacUtil_getFenceMode());
        }

        [Fact]
        public unsafe void PassThroughsReachTheHost()
        {
            resizeconnections* found = (resizeconnections*)Memory.Allocate((ulong)sizeof(resizeconnections));
            // The seed ID 77 lands in the first seedElemID slot of the result block.
            Module1.hvacGraph_collectSameSizeConnections(null, found, 77, null, true);
            Assert.Equal(77ul, found->seedElemID[0]);
            Memory.Free(found);
            // The library descriptor is the loaded add-in's own, and the edit action answers
            // priority 1000 and SUCCESS, logging tcf.
            Assert.True(AddIn.Loaded.Descriptor.ToPointer() == Module1.HVACGlobals_getLibraryDesc());
            Assert.Equal(1000, (int)Module1.bmechEditAction_getPriority(null));
            Assert.Equal(Bentley.BentleyStatus.SUCCESS, Module1.bmechEditAction_doAction(null, null));
            Assert.Equal("tcf", Session.Log.Last());
        }
    }
}
