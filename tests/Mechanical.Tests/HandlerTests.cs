/*
 * Calls the static members of one native-style module through reflection and pointers, checking
 * that element-handler factories build objects of a set size in tracked memory, that teardown
 * methods clear an object's kind tag, and that handler registration, id caching, transient port
 * arrows, scan callbacks and forwarding wrappers behave as described. The tests depend on shared
 * test hooks: Memory tracks blocks, their size and kind, and limits the bytes available;
 * Session.Log records calls; ElementHandlers, Transients and Locate hold the registry, the live
 * transients and the hidden elements. Each test instance runs the module's static constructor with
 * unlimited memory and an empty log, and any test that changes a static field or registry puts it
 * back in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Bentley;
using Bentley.DgnPlatform;
using Bentley.ModelingFramework.Handlers;
using Bentley.MstnPlatformNET;
using Xunit;
using M = OPModeler.Module1;

namespace Mechanical.Tests
{
    public unsafe class HandlerTests : IDisposable
    {
        /// <summary>
        /// Lets the lookups below find private as well as public static members.
        /// </summary>
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public HandlerTests()
        {
            // The module's transient slot comes from the heap.
            Memory.Available = long.MaxValue;
            // Runs only if the static constructor has not already run for this type.
            RuntimeHelpers.RunClassConstructor(typeof(M).TypeHandle);
            Session.Log.Clear();
        }

        public void Dispose()
        {
            // Needed because several tests cut the available memory to zero to make a factory
            // fail.
            Memory.Available = long.MaxValue;
        }

        static MethodInfo Method(string name)
        {
            // Returns null when no static member has that name, and the Invoke that follows then
            // throws.
            return typeof(M).GetMethod(name, Any);
        }

        [Fact]
        public void EachRegisterFilesTheHandlerAtItsAddressUnderItsOwnKind()
        {
            var saved = new Dictionary<string, IntPtr>(ElementHandlers.Registered);
            // Picks every type in the namespace of NozzleHhdlRegister whose name ends in
            // "Register" and takes its RegisterHandler(IntPtr) overload.
            MethodInfo[] registers = typeof(NozzleHhdlRegister).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(NozzleHhdlRegister).Namespace && t.Name.EndsWith("Register"))
                .Select(t => t.GetMethod("RegisterHandler", new[] { typeof(IntPtr) })).ToArray();
            try
            {
                ElementHandlers.Registered.Clear();
                for (int i = 0; i < registers.Length; i++)
                    registers[i].Invoke(null, new object[] { (IntPtr)(0x1000 + 16 * i) });
                // Exactly 37 addresses, all distinct, come back, so no two registers file under
                // the same key and overwrite each other.
                Assert.Equal(Enumerable.Range(0, 37).Select(i => (IntPtr)(0x1000 + 16 * i)), ElementHandlers.Registered.Values.OrderBy(p => (long)p));
                // Registering again with a zero address shows the registry keeps the value it is
                // given, including zero.
                registers[0].Invoke(null, new object[] { IntPtr.Zero });
                Assert.Contains(IntPtr.Zero, ElementHandlers.Registered.Values);
            }
            finally
            {
                ElementHandlers.Registered.Clear();
                foreach (var entry in saved)
                    ElementHandlers.Registered[entry.Key] = entry.Value;
            }
        }

        public static IEnumerable<object[]> Factories()
        {
            // Consecutive pairs of a name part and the expected object size in hex; "Closure 250"
            // means NewClosureDragManipulator should make a block of 0x250 = 592 bytes.
            string[] w = ("Closure 250 Cross 250 Equipment 2D0 FreeformNozzle 2C8 Generic 250 HvacLinear 280 HvacTrouser 280 "
                + "MultiStage 260 Olet 270 OutletCross 250 OutletTee 250 PipeReturn 250 Reducer 250 RingSpacer 268 Support 270 "
                + "Takeoff 278 Tap 278 Topwork 270 TrayCross 250 TrayReducer 250 TrayTee 250 TrayUpDownTee 250 Valve 258 Wye 250").Split(' ');
            // The three plain handler factories are added after the drag manipulators with their
            // own sizes.
            return Enumerable.Range(0, w.Length / 2).Select(i => new object[] { "New" + w[2 * i] + "DragManipulator", w[2 * i + 1] })
                .Concat(new[] { new object[] { "NewType66Handler", "20" }, new object[] { "NewOPConeHandler", "28" }, new object[] { "NewOPSolidHandler", "28" } });
        }

        [Theory]
        [MemberData(nameof(Factories))]
        public void FactoryBuildsItsObjectInMemoryOfItsSizeOrGivesNull(string factory, string hexSize)
        {
            MethodInfo method = Method(factory);
            void* made = Pointer.Unbox(method.Invoke(null, null));
            // Memory records the byte count asked for, which must match the hex size exactly.
            Assert.Equal(Convert.ToUInt64(hexSize, 16), Memory.SizeOf(made));
            // The kind tag written into the block must equal the name of the type the factory's
            // return pointer points to.
            Assert.Equal(method.ReturnType.GetElementType().Name, Memory.KindOf(made));
            Memory.Free(made);
            // With no memory left, the same factory must return null and not a partly built
            // object.
            Memory.Available = 0;
            Assert.True(null == Pointer.Unbox(method.Invoke(null, null)));
        }

        public static IEnumerable<object[]> Teardowns()
        {
            // DestroyBaseType2Handler, DestroyEntry and the string parts have nothing to end; DestroyWString has its own test.
            string[] none = { "DestroyBaseType2Handler", "DestroyEntry", "DestroyCharAllocator", "DestroyStringBuffer", "DestroyWString" };
            // Takes every static method named nlf or nos, or any name starting with Destroy that
            // is not in the excluded list, and pairs it with the full name of the type its first
            // pointer parameter points to.
            return typeof(M).GetMethods(Any)
                .Where(m => m.Name == "nlf" || m.Name == "nos" || m.Name.StartsWith("Destroy") && !none.Contains(m.Name))
                .Select(m => new object[] { m.Name, m.GetParameters()[0].ParameterType.GetElementType().FullName });
        }

        [Theory]
        [MemberData(nameof(Teardowns))]
        public void TeardownEndsTheObject(string teardown, string type)
        {
            Type kind = typeof(M).Assembly.GetType(type);
            MethodInfo method = typeof(M).GetMethod(teardown, Any, null, new[] { kind.MakePointerType() }, null);
            // A 16-byte block tagged with the parameter's type name is enough, since the test
            // checks only that the tag is cleared.
            void* block = Memory.Allocate(16);
            Memory.SetKind(block, kind.Name);
            method.Invoke(null, new object[] { (IntPtr)block });
            Assert.Null(Memory.KindOf(block));
            Memory.Free(block);
        }

        [Theory]
        [InlineData("NewType66Handler", "trd")]
        [InlineData("NewOPConeHandler", "trl")]
        [InlineData("NewOPSolidHandler", "tri")]
        public void NewHandlerIsLinkedToItsBase(string factory, string baseOf)
        {
            void* made = Pointer.Unbox(Method(factory).Invoke(null, null));
            // The first pointer-sized word of the new handler must equal the pointer the matching
            // base method returns.
            Assert.Equal((IntPtr)Pointer.Unbox(Method(baseOf).Invoke(null, null)), *(IntPtr*)made);
            Memory.Free(made);
        }

        [Fact]
        public void BaseAndNozzleHandlerGettersHandOutOneEach()
        {
            Assert.Equal("BaseType2Handler", Memory.KindOf(M.GetBaseType2Handler()));
            // Two calls return the same pointer, so each getter creates its handler once and then
            // hands the same one back.
            Assert.Equal((IntPtr)M.GetBaseType2Handler(), (IntPtr)M.GetBaseType2Handler());
            Assert.Equal("NozzleHandler", Memory.KindOf(M.GetNozzleHandler()));
            Assert.Equal((IntPtr)M.GetNozzleHandler(), (IntPtr)M.GetNozzleHandler());
        }

        [Fact]
        public void EachInitializerCachesAFreshIdInItsOwnField()
        {
            // Read two words at a time, each method name followed by the field it is checked
            // against.
            string[] w = ("InitializeClosureHandler alb InitializeCrossHandler asd ntl ayc InitializeEccentricReducerHandler bep "
                + "InitializeElbowOffsetHandler bnx InitializeElbowOutletHandler btk InitializeEquipmentHandler cak "
                + "InitializeFreeformNozzleHandler chw InitializeGenericHandler cmc InitializeHvacDiffuserHandler csb "
                + "InitializeHvacEquipmentHandler cyh InitializeHvacLinearHandler dfs InitializeHvacTrouserHandler dna "
                + "InitializeMultiStageHandler dtc InitializeNestedTeeHandler dzo InitializeNozzleHandler ejy InitializeOletHandler ere "
                + "InitializeOutletCrossHandler exn InitializeOutletTeeHandler fdo InitializePipeReturnHandler fjj "
                + "InitializeReducerHandler fvq InitializeRingSpacerHandler gbo InitializeSupportHandler gkp InitializeTakeoffHandler gxh "
                + "InitializeTapHandler hfk InitializeTeeHandler hlc InitializeTopworkHandler hrs InitializeTrayBendHandler hxy "
                + "InitializeTrayCrossHandler iee InitializeTrayLeftRightWyeHandler ilw InitializeTrayReducerHandler iqq "
                + "InitializeTrayTeeHandler ixv InitializeTrayUpDownTeeHandler jdc InitializeValveHandler jsv InitializeWyeHandler jzy "
                + "InitializeElbowHandler kiv InitializeLinearHandler kqf InitializeThreeDHandler kxo").Split(' ');
            FieldInfo[] fields = Enumerable.Range(0, w.Length / 2).Select(i => typeof(M).GetField(w[2 * i + 1], Any)).ToArray();
            // The field values are saved and written back in finally, so the ids cached here do
            // not leak into other tests.
            object[] saved = fields.Select(f => f.GetValue(null)).ToArray();
            try
            {
                // Ids only grow, so the field just written holds the largest one.
                for (int i = 0; i < fields.Length; i++)
                {
                    Method(w[2 * i]).Invoke(null, null);
                    Assert.True(fields.Max(f => (ushort)f.GetValue(null)) == (ushort)fields[i].GetValue(null), fields[i].Name);
                }
            }
            finally
            {
                for (int i = 0; i < fields.Length; i++)
                    fields[i].SetValue(null, saved[i]);
            }
        }

        [Fact]
        public void CenterlineMruIsMadeOnceThenHandedOut()
        {
            // The cached pointer is saved and cleared so the getter has to create a new object,
            // and it is put back in finally.
            CenterlineMRU* saved = M.kdo, made = null;
            M.kdo = null;
            try
            {
                Memory.Available = 0;
                // A failed allocation returns null, and the success below shows the failure was
                // not cached.
                Assert.True(null == M.GetCenterlineMRU());
                Memory.Available = long.MaxValue;
                made = M.GetCenterlineMRU();
                Assert.Equal("CenterlineMRU", Memory.KindOf(made));
                // Once created, the same pointer is returned on every later call.
                Assert.Equal((IntPtr)made, (IntPtr)M.GetCenterlineMRU());
            }
            finally
            {
                Memory.Free(made);
                M.kdo = saved;
            }
        }

        [Theory]
        [InlineData(5, 4u)]
        [InlineData(-1, 2u)]
        public void PortArrowReplacesTheLiveOneWithHalfSizeInTheIndexColour(int index, uint colour)
        {
            // Frees any live transient first, so the count taken next starts from a known state.
            M.mdlTransient_free(M.msTransientElmP, true);
            int before = Transients.Live.Count();
            DPoint3d origin = new DPoint3d { y = 2 };
            RotMatrix rotation = new RotMatrix();
            M.createPortArrow(&origin, &rotation, 10.0, 0);
            // The second arrow replaces the first one, so the live count grows by one only.
            M.createPortArrow(&origin, &rotation, 10.0, index);
            Assert.Equal(before + 1, Transients.Live.Count());
            // A length of 10 gives an arrow of size 5, with the colour taken from the index (4 for
            // 5, 2 for -1) and the origin's y unchanged.
            Assert.Contains(Transients.Live, a => a.Size == 5.0 && a.Color == colour && a.Origin.y == 2);
            M.mdlTransient_free(M.msTransientElmP, true);
        }

        [Fact]
        public void ScanCallbackAddsTheElementsModelAndIdToTheList()
        {
            CBMIdList list = new CBMIdList();
            ScanCriteria scan = new ScanCriteria { modelRef = (DgnModelRef*)0x40 };
            ElementRefBase element = new ElementRefBase { elementId = 7 };
            // The callback returns 0 and appends the model ref from the scan criteria together
            // with the element's id.
            Assert.Equal(0, M.AddElementToIdList(&element, &list, &scan));
            Assert.Equal(1, list.count);
            Assert.Equal(0x40, list.modelRefs[0]);
            Assert.Equal(7ul, list.elementIds[0]);
        }

        [Theory]
        [InlineData(9ul, 0)]
        [InlineData(0ul, 32768)]
        public void CanDeleteRefusesAnElementWithoutAnId(ulong id, int status)
        {
            EditElementHandle element = new EditElementHandle { elementId = id };
            // An element with id 9 gives status 0, while an element with id 0 gives 32768.
            Assert.Equal(status, M.ComponentDeleteManipulator_CanDelete(null, &element));
        }

        [Fact]
        public void OnElementDeleteProcessesTheElementAndSucceeds()
        {
            EditElementHandle element = new EditElementHandle { elementId = 12 };
            Assert.Equal(0, M.ComponentDeleteManipulator_OnElementDelete(null, &element));
            Assert.Equal(new[] { "element delete processed: 12" }, Session.Log);
        }

        [Fact]
        public void StartDragStartsTheBaseDragThenHidesTheElement()
        {
            ElementHandle element = new ElementHandle { elementId = 21, modelRef = (DgnModelRef*)0x60 };
            Tuple<IntPtr, ulong> key = Tuple.Create((IntPtr)0x60, 21ul);
            // Clears any earlier entry so that the Remove below returning true proves StartDrag
            // hid the element.
            Locate.Hidden.Remove(key);
            M.LinExtDragManipulator_StartDrag(null, &element, null);
            // The log holds exactly one call, so the base drag runs once and nothing else is
            // logged.
            Assert.Equal(new[] { "tuc" }, Session.Log);
            Assert.True(Locate.Hidden.Remove(key));
        }

        [Theory]
        [InlineData("ComponentDragManipulator_DoNudgeDrag", "tub")]
        [InlineData("LinExtDragManipulator_OnEditTransform", "tun")]
        [InlineData("LinExtDragManipulator_SetupElement", "ttz")]
        [InlineData("BaseType2Handler_OnElementChanged", "trx")]
        [InlineData("BaseType2Handler_OnUndoRedo", "trz")]
        public void ForwarderReachesTheCallItWraps(string forwarder, string callee)
        {
            ElementHandle element = new ElementHandle { elementId = 3 };
            IntPtr at = (IntPtr)(&element);
            MethodInfo method = Method(forwarder);
            // Every pointer parameter gets the address of the same element, and every other
            // parameter gets a default instance of its type.
            object result = method.Invoke(null, method.GetParameters()
                .Select(p => p.ParameterType.IsPointer ? at : Activator.CreateInstance(p.ParameterType)).ToArray());
            Assert.Equal(new[] { callee }, Session.Log);
            // Passes for forwarders that return void (a null result) as well as for those that
            // return true or a status.
            Assert.NotEqual<object>(false, result);
        }

        [Fact]
        public void WStringHelpersCopyIntoDAndReturnItAndDestroyFreesIt()
        {
            // Pins the literal so its address stays valid while the WStrings point at it.
            fixed (char* text = "pipe")
            {
                WString source = new WString { chars = text }, assigned = new WString(), copied = new WString();
                // Both helpers return the destination they were given, and each fills it with its
                // own buffer holding a copy of the text.
                Assert.Equal((IntPtr)(&assigned), (IntPtr)M.AssignWString(&assigned, &source));
                Assert.Equal((IntPtr)(&copied), (IntPtr)M.CopyWString(&copied, &source));
                Assert.Equal("pipe", new string(assigned.chars));
                Assert.Equal("pipe", new string(copied.chars));
                char* chars = assigned.chars;
                M.DestroyWString(&assigned);
                // Destroying the assigned string frees its buffer; the copy's buffer is freed by
                // hand below.
                Assert.False(Memory.IsLive(chars));
                Memory.Free(copied.chars);
            }
        }

        [Fact]
        public void FixedAnswersStayAsWritten()
        {
            // These return the same constants whatever they are given, even null arguments.
            Assert.Equal(200ul, M.nmk(null));
            Assert.Equal(32768, M.qmh(null, null));
            Assert.Equal(32768, M.qmj(null, null, null, 0));
            Assert.True(M.BaseType2Handler_ExposeChildren(null, null, 0));
            Assert.True(M.ComponentDeleteManipulator_AcceptElement(null, null, null, null));
        }
    }
}
