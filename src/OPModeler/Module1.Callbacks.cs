/*
 * Supplies the static callbacks used by Module1's element handlers and drag manipulators. Destroy
 * routines cast the object to a base type and hand it to that type's routine. Initialize routines
 * store one call result in a static field. New routines allocate a fixed-size block, construct
 * into it and free the block only when construction throws. GetCenterlineMRU builds one
 * CenterlineMRU on first use and caches it in kdo, and the remaining callbacks either forward to a
 * base routine through a pointer cast or do nothing and return a fixed value.
 */
#pragma warning disable 1591
using Bentley.DgnPlatform;
using Bentley.ModelingFramework.Handlers;
using System.Runtime.InteropServices;

namespace OPModeler
{
    internal partial class Module1
    {
        /// <summary>
        /// The cast to Type2Handler* lets the single routine tor destroy this handler; the valve,
        /// wye, elbow, linear and three-D handlers below are destroyed the same way.
        /// </summary>
        internal static unsafe void DestroyTrayTeeHandler(TrayTeeHandler* handler) { tor((Type2Handler*)handler); }
        /// <summary>
        /// Calls rnd and keeps its result in ixv; each Initialize routine below follows this
        /// pattern with its own field and call.
        /// </summary>
        internal static void InitializeTrayTeeHandler() { ixv = rnd(); }
        /// <summary>
        /// Allocates 592 bytes with toh and constructs into them with rob(memory, 1); a null
        /// allocation returns null without constructing.
        /// </summary>
        internal static unsafe TrayUpDownTeeDragManipulator* NewTrayUpDownTeeDragManipulator()
        {
            TrayUpDownTeeDragManipulator* memory = (TrayUpDownTeeDragManipulator*)toh(592ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    TrayUpDownTeeDragManipulator* manipulator = rob(memory, 1);
                    constructed = true;
                    return manipulator;
                }
                else
                {
                    constructed = true;
                    return null;
                }
            }
            finally
            {
                // constructed is set before either return, so the block is freed here only when
                // rob throws. The 592 passed to tog matches the size given to toh.
                if (!constructed)
                {
                    tog(memory, 592ul);
                }
            }
        }
        internal static unsafe void DestroyTrayUpDownTeeHandler(TrayUpDownTeeHandler* handler) { tor((Type2Handler*)handler); }
        internal static void InitializeTrayUpDownTeeHandler() { jdc = rqi(); }
        /// <summary>
        /// Type66 handlers and their base go to trc through Handler*, the cone pair to trm, the
        /// solid pair to trj and the smart solid to trg.
        /// </summary>
        internal static unsafe void DestroyType66Handler(Type66Handler* handler) { trc((Handler*)handler); }
        internal static unsafe void DestroyType66HandlerBase(Type66HandlerBase* handler) { trc((Handler*)handler); }
        internal static unsafe void DestroyOPConeHandler(OPConeHandler* handler) { trm((ConeHandler*)handler); }
        internal static unsafe void DestroyOPConeHandlerBase(OPConeHandlerBase* handler) { trm((ConeHandler*)handler); }
        internal static unsafe void DestroyOPSolidHandler(OPSolidHandler* handler) { trj((SolidHandler*)handler); }
        internal static unsafe void DestroyOPSolidHandlerBase(OPSolidHandlerBase* handler) { trj((SolidHandler*)handler); }
        internal static unsafe void DestroyOPSmartSolidHandler(OPSmartSolidHandler* handler) { trg((BrepCellHeaderHandler*)handler); }
        internal static unsafe Type66Handler* NewType66Handler()
        {
            Type66Handler* handler;
            Type66Handler* memory = (Type66Handler*)@new(32ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    handler = rrg(memory);
                }
                else
                {
                    handler = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 32ul);
                }
            }
            // Reached only after the try completes, and pairs the handler with the result of trd
            // through top.
            top((Handler*)handler, (Handler*)trd());
            return handler;
        }
        /// <summary>
        /// Same shape as NewType66Handler, with 40 bytes, rrn and trl; NewOPSolidHandler repeats it
        /// with rru and tri.
        /// </summary>
        internal static unsafe OPConeHandler* NewOPConeHandler()
        {
            OPConeHandler* handler;
            OPConeHandler* memory = (OPConeHandler*)@new(40ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    handler = rrn(memory);
                }
                else
                {
                    handler = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 40ul);
                }
            }
            top((Handler*)handler, (Handler*)trl());
            return handler;
        }
        internal static unsafe OPSolidHandler* NewOPSolidHandler()
        {
            OPSolidHandler* handler;
            OPSolidHandler* memory = (OPSolidHandler*)@new(40ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    handler = rru(memory);
                }
                else
                {
                    handler = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 40ul);
                }
            }
            top((Handler*)handler, (Handler*)tri());
            return handler;
        }
        /// <summary>
        /// Same pattern as NewTrayUpDownTeeDragManipulator with 600 bytes and rub, and the size
        /// passed to tog in the finally matches.
        /// </summary>
        internal static unsafe ValveDragManipulator* NewValveDragManipulator()
        {
            ValveDragManipulator* memory = (ValveDragManipulator*)toh(600ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    ValveDragManipulator* manipulator = rub(memory, 1);
                    constructed = true;
                    return manipulator;
                }
                else
                {
                    constructed = true;
                    return null;
                }
            }
            finally
            {
                if (!constructed)
                {
                    tog(memory, 600ul);
                }
            }
        }
        internal static unsafe void DestroyValveHandler(ValveHandler* handler) { tor((Type2Handler*)handler); }
        internal static void InitializeValveHandler() { jsv = rwi(); }
        /// <summary>
        /// Same pattern again with 592 bytes and rxg.
        /// </summary>
        internal static unsafe WyeDragManipulator* NewWyeDragManipulator()
        {
            WyeDragManipulator* memory = (WyeDragManipulator*)toh(592ul);
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    WyeDragManipulator* manipulator = rxg(memory, 1);
                    constructed = true;
                    return manipulator;
                }
                else
                {
                    constructed = true;
                    return null;
                }
            }
            finally
            {
                if (!constructed)
                {
                    tog(memory, 592ul);
                }
            }
        }
        internal static unsafe void DestroyWyeHandler(WyeHandler* handler) { tor((Type2Handler*)handler); }
        internal static void InitializeWyeHandler() { jzy = rzp(); }
        /// <summary>
        /// The first call allocates 16 bytes, runs tse on them through a std.gv* cast and caches
        /// the pointer in kdo; later calls just return kdo. If the allocation returns null, kdo
        /// stays null and the next call tries again. If tse throws, the block is freed and kdo is
        /// left unset.
        /// </summary>
        internal static unsafe CenterlineMRU* GetCenterlineMRU()
        {
            if (kdo == null)
            {
                CenterlineMRU* memory = (CenterlineMRU*)@new(16ul);
                bool constructed = false;
                CenterlineMRU* instance;
                try
                {
                    if (memory != null)
                    {
                        tse((std.gv*)memory);
                        instance = memory;
                    }
                    else
                    {
                        instance = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(memory, 16ul);
                    }
                }
                kdo = instance;
            }
            return kdo;
        }
        /// <summary>
        /// Empty: nothing is released for a BaseType2Handler here.
        /// </summary>
        internal static unsafe void DestroyBaseType2Handler(BaseType2Handler* handler) { }
        /// <summary>
        /// Both transaction callbacks pass their arguments unchanged to trx and trz through an
        /// ITransactionHandler pointer.
        /// </summary>
        internal static unsafe void BaseType2Handler_OnElementChanged(BaseType2Handler* handler, ElementHandle* element) { trx((ITransactionHandler*)handler, element); }
        internal static unsafe void BaseType2Handler_OnUndoRedo(BaseType2Handler* handler, ElementHandle* pNewElem, ElementHandle* pOldElem, ChangeTrackAction action, bool* cantBeUndoneFlag) { trz((ITransactionHandler*)handler, pNewElem, pOldElem, action, cantBeUndoneFlag); }
        /// <summary>
        /// Ignores the ids and the name.
        /// </summary>
        internal static unsafe void OnMessageId(ushort majorID, ushort minorID, char* name) { }
        /// <summary>
        /// Returns 0 when sbf holds for the element, viewed as a plain ElementHandle, and 32768
        /// otherwise.
        /// </summary>
        internal static unsafe int ComponentDeleteManipulator_CanDelete(ComponentDeleteManipulator* manipulator, EditElementHandle* element)
        {
            int result;
            if (sbf((ElementHandle*)element)) result = 0;
            else result = 32768;
            return result;
        }
        internal static unsafe int ComponentDeleteManipulator_OnElementDelete(ComponentDeleteManipulator* manipulator, EditElementHandle* elHandle)
        {
            // tqu gets the handle with null and false for its other arguments, and 0 is returned
            // whatever it does.
            tqu(elHandle, null, false, false, null);
            return 0;
        }
        /// <summary>
        /// These callbacks are empty or constant: entries are not released, the dummy control draws
        /// nothing and never reports a picked point, and reverse or flip leaves the element as is.
        /// </summary>
        internal static unsafe void DestroyEntry(gf* entry) { }
        internal static unsafe void ControlDummy_DrawAlways(ComponentDragManipulator.ControlDummy* control, Viewport* vp, Bentley.Transform* transform) { }
        /// <summary>
        /// MarshalAs U1 marshals each bool return as a single byte.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool ControlDummy_PickPoint(ComponentDragManipulator.ControlDummy* control, DgnButtonEvent* ev, Bentley.Transform* transform) { return false; }
        internal static unsafe void ComponentDragManipulator_ReverseOrFlipElement(ComponentDragManipulator* manipulator) { }
        /// <summary>
        /// Nudge drags are handed to tub for the same manipulator viewed as a PointDragManipulator.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool ComponentDragManipulator_DoNudgeDrag(ComponentDragManipulator* manipulator, DgnButtonEvent* ev, EditElementHandle* outEeh) { return tub((PointDragManipulator*)manipulator, ev, outEeh); }
        internal static unsafe void DestroyElbowHandler(ElbowHandler* handler) { tor((Type2Handler*)handler); }
        internal static void InitializeElbowHandler() { kiv = sey(); }
        /// <summary>
        /// Returns false on every call.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool LinExtDragManipulator_CanRoute(LinExtDragManipulator* manipulator) { return false; }
        /// <summary>
        /// The single and array forms both free through bentleyAllocator_deleteRefCounted with the
        /// caller's size, so they differ only in name.
        /// </summary>
        internal static unsafe void FreeRefCounted(void* rawMemory, ulong size) { bentleyAllocator_deleteRefCounted(rawMemory, size); }
        internal static unsafe void FreeRefCountedArray(void* rawMemory, ulong size) { bentleyAllocator_deleteRefCounted(rawMemory, size); }
        /// <summary>
        /// Each control arrow type is destroyed as a PointDragManipulator.ControlPoint by tnw.
        /// </summary>
        internal static unsafe void DestroyControlArrowSprite(LinExtDragManipulator.ControlArrowSprite* control) { tnw((PointDragManipulator.ControlPoint*)control); }
        internal static unsafe void DestroyControlArrowMod(LinExtDragManipulator.ControlArrowMod* control) { tnw((PointDragManipulator.ControlPoint*)control); }
        internal static unsafe void DestroyControlArrow(PointDragManipulator.ControlArrow* control) { tnw((PointDragManipulator.ControlPoint*)control); }
        /// <summary>
        /// Setup, the start of a drag and edit transforms defer to the PointDragManipulator
        /// routines ttz, tuc and tun.
        /// </summary>
        internal static unsafe void LinExtDragManipulator_SetupElement(LinExtDragManipulator* manipulator, ElementHandle* element) { ttz((PointDragManipulator*)manipulator, element); }
        internal static unsafe void LinExtDragManipulator_StartDrag(LinExtDragManipulator* manipulator, ElementHandle* elHandle, DgnButtonEvent* ev)
        {
            // The base drag starts first; only then is the element, identified by tou and toe of
            // the same handle, passed to mdlLocate_hideElement with both flags false.
            tuc((PointDragManipulator*)manipulator, elHandle, ev);
            mdlLocate_hideElement(tou(elHandle), toe(elHandle), false, false);
        }
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool LinExtDragManipulator_OnEditTransform(LinExtDragManipulator* manipulator, ElementHandle* elHandle, DgnButtonEvent* ev) { return tun((PointDragManipulator*)manipulator, elHandle, ev); }
        internal static unsafe void DestroyLinearHandler(LinearHandler* handler) { tor((Type2Handler*)handler); }
        /// <summary>
        /// Both Select overloads, by button event and by fence, return false for every element and
        /// selection mode.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool PipeDragManipulator_Select(PipeDragManipulator* manipulator, ElementHandle* element, DgnButtonEvent* ev, SelectionMode selectMode) { return false; }
        [return: MarshalAs (UnmanagedType.U1)]
        internal static unsafe bool PipeDragManipulator_Select(PipeDragManipulator* manipulator, ElementHandle* element, FenceParams* fp, SelectionMode selectMode) { return false; }
        internal static void InitializeLinearHandler() { kqf = sif(); }
        /// <summary>
        /// Model changes are ignored.
        /// </summary>
        internal static unsafe void PipeDragManipulator_OnModelChanged(PipeDragManipulator* manipulator, DgnModelRef* modelRef, int reason) { }
        internal static unsafe void DestroyThreeDHandler(ThreeDHandler* handler) { tor((Type2Handler*)handler); }
        internal static void InitializeThreeDHandler() { kxo = skx(); }
        /// <summary>
        /// Leaves descr unchanged whatever length is asked for.
        /// </summary>
        internal static unsafe void ThreeDHandler_OnDescrRequest(ThreeDHandler* handler, ElementHandle* el, Bentley.WString* descr, uint desiredLength) { }
    }
}
