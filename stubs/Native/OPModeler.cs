// Stands in for the native half of the component handlers and drag manipulators: their
// construction and teardown, the handler instances and ids, and the element work they do on
// the host stand-in.
using Bentley;
using Bentley.DgnPlatform;
using Bentley.ModelingFramework.Handlers;
using Bentley.MstnPlatformNET;

namespace Bentley.ModelingFramework.Handlers
{
    public struct AxialElbowNozzleDragManipulator { }
    public struct AxialNozzleDragManipulator { }
    public struct BaseType2Handler { }
    public struct BlockTopNozzleDragManipulator { }
    public struct CenterlineMRU { }
    public struct ClosureDragManipulator { }
    public struct ClosureHandler { }
    public struct ComponentDeleteManipulator { }
    public struct CrossDragManipulator { }
    public struct CrossHandler { }
    public struct EccentricReducerDragManipulator { }
    public struct EccentricReducerHandler { }
    public struct ElbowDragManipulator { }
    public struct ElbowHandler { }
    public struct ElbowOffsetDragManipulator { }
    public struct ElbowOffsetHandler { }
    public struct ElbowOutletDragManipulator { }
    public struct ElbowOutletHandler { }
    public struct EquipmentDragManipulator { }
    public struct EquipmentHandler { }
    public struct FreeformNozzleDragManipulator { }
    public struct FreeformNozzleHandler { }
    public struct GenericDragManipulator { }
    public struct GenericHandler { }
    public struct HvacDiffuserDragManipulator { }
    public struct HvacDiffuserHandler { }
    public struct HvacEquipmentDragManipulator { }
    public struct HvacEquipmentHandler { }
    public struct HvacLinearDragManipulator { }
    public struct HvacLinearHandler { }
    public struct HvacTrouserDragManipulator { }
    public struct HvacTrouserHandler { }
    public struct LinearHandler { }
    public struct MultiStageDragManipulator { }
    public struct MultiStageHandler { }
    public struct NestedTeeDragManipulator { }
    public struct NestedTeeHandler { }
    public struct NozzleDragManipulator { }
    public struct NozzleHandler { }
    public struct OPConeHandler { }
    public struct OPConeHandlerBase { }
    public struct OPSmartSolidHandler { }
    public struct OPSolidHandler { }
    public struct OPSolidHandlerBase { }
    public struct OletDragManipulator { }
    public struct OletHandler { }
    public struct OutletCrossDragManipulator { }
    public struct OutletCrossHandler { }
    public struct OutletTeeDragManipulator { }
    public struct OutletTeeHandler { }
    public struct PipeDragManipulator { }
    public struct PipeReturnDragManipulator { }
    public struct PipeReturnHandler { }
    public struct RadialElbowNozzleDragManipulator { }
    public struct RadialNozzleDragManipulator { }
    public struct ReducerDragManipulator { }
    public struct ReducerHandler { }
    public struct RingSpacerDragManipulator { }
    public struct RingSpacerHandler { }
    public struct SkewRadialNozzleDragManipulator { }
    public struct SupportDragManipulator { }
    public struct SupportHandler { }
    public struct TakeoffDeleteManipulator { }
    public struct TakeoffDragManipulator { }
    public struct TakeoffHandler { }
    public struct TangentialNozzleDragManipulator { }
    public struct TapDragManipulator { }
    public struct TapHandler { }
    public struct TeeDragManipulator { }
    public struct TeeHandler { }
    public struct ThreeDHandler { }
    public struct TopworkDragManipulator { }
    public struct TopworkHandler { }
    public struct TrayBendDragManipulator { }
    public struct TrayBendHandler { }
    public struct TrayCrossDragManipulator { }
    public struct TrayCrossHandler { }
    public struct TrayLeftRightWyeDragManipulator { }
    public struct TrayLeftRightWyeHandler { }
    public struct TrayReducerDragManipulator { }
    public struct TrayReducerHandler { }
    public struct TrayTeeDragManipulator { }
    public struct TrayTeeHandler { }
    public struct TrayUpDownTeeDragManipulator { }
    public struct TrayUpDownTeeHandler { }
    public struct Type66Handler { }
    public struct Type66HandlerBase { }
    public struct ValveDragManipulator { }
    public struct ValveHandler { }
    public struct WyeDragManipulator { }
    public struct WyeHandler { }
    public struct gf { }

    public struct PointDragManipulator
    {
        public struct ControlPoint { }
        public struct ControlArrow { }
    }

    public struct ComponentDragManipulator
    {
        public struct ControlArrowSprite { }
        public struct ControlDummy { }
    }

    public struct LinExtDragManipulator
    {
        public struct ControlArrowSprite { }
        public struct ControlArrowMod { }
    }

    /// <summary>The models and ids of the elements a scan reached, at most 64.</summary>
    public unsafe struct CBMIdList
    {
        public int count;
        public fixed long modelRefs[64];
        public fixed ulong elementIds[64];
    }
}

namespace OPModeler
{
    internal partial class Module1
    {
        // Allocation: zeroed host blocks, null when the heap has no room.
        internal static unsafe void* toh(ulong size) { return Memory.Allocate(size); }
        /// <summary>
        /// Unlike the standard C++ global operator new, which throws std::bad_alloc when it cannot
        /// allocate and leaves the new block uninitialized, this stub gives null when the host heap
        /// has no room and hands back a zeroed block, so a caller checking for null or reading
        /// fresh fields sees other behaviour here than with the real allocator.
        /// </summary>
        internal static unsafe void* @new(ulong size) { return Memory.Allocate(size); }
        internal static unsafe void tog(void* memory, ulong size) { Memory.Free(memory); }
        internal static unsafe void delete(void* memory, ulong size) { Memory.Free(memory); }
        internal static unsafe void bentleyAllocator_deleteRefCounted(void* memory, ulong size) { Memory.Free(memory); }

        // Construction: each object is built in the memory it is given.
        internal static unsafe TrayUpDownTeeDragManipulator* rob(TrayUpDownTeeDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe Type66Handler* rrg(Type66Handler* memory) { return NativeObjects.Built(memory); }
        internal static unsafe OPConeHandler* rrn(OPConeHandler* memory) { return NativeObjects.Built(memory); }
        internal static unsafe OPSolidHandler* rru(OPSolidHandler* memory) { return NativeObjects.Built(memory); }
        internal static unsafe ValveDragManipulator* rub(ValveDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe WyeDragManipulator* rxg(WyeDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe ClosureDragManipulator* nmq(ClosureDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe CrossDragManipulator* nqa(CrossDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe EquipmentDragManipulator* oei(EquipmentDragManipulator* memory) { return NativeObjects.Built(memory); }
        internal static unsafe FreeformNozzleDragManipulator* ohd(FreeformNozzleDragManipulator* memory) { return NativeObjects.Built(memory); }
        internal static unsafe GenericDragManipulator* okd(GenericDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe HvacLinearDragManipulator* osh(HvacLinearDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe HvacTrouserDragManipulator* ovu(HvacTrouserDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe MultiStageDragManipulator* ozh(MultiStageDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe OletDragManipulator* pjt(OletDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe OutletCrossDragManipulator* pmz(OutletCrossDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe OutletTeeDragManipulator* pqd(OutletTeeDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe PipeReturnDragManipulator* pti(PipeReturnDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe ReducerDragManipulator* pyz(ReducerDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe RingSpacerDragManipulator* qcd(RingSpacerDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe SupportDragManipulator* qgm(SupportDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TakeoffDragManipulator* qjs(TakeoffDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TapDragManipulator* qqa(TapDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TopworkDragManipulator* qvx(TopworkDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TrayCrossDragManipulator* rbu(TrayCrossDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TrayReducerDragManipulator* rhr(TrayReducerDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe TrayTeeDragManipulator* rkw(TrayTeeDragManipulator* memory, int mode) { return NativeObjects.Built(memory); }
        internal static unsafe void tse(std.gv* memory) { Memory.SetKind(memory, "CenterlineMRU"); }

        // Teardown: the object is torn down; its memory stays with its owner.
        internal static unsafe void tor(Type2Handler* d) { NativeObjects.TornDown(d); }
        internal static unsafe void trc(Handler* d) { NativeObjects.TornDown(d); }
        internal static unsafe void trm(ConeHandler* d) { NativeObjects.TornDown(d); }
        internal static unsafe void trj(SolidHandler* d) { NativeObjects.TornDown(d); }
        internal static unsafe void trg(BrepCellHeaderHandler* d) { NativeObjects.TornDown(d); }
        internal static unsafe void sdj(ComponentDragManipulator* d) { NativeObjects.TornDown(d); }
        internal static unsafe void pfn(NozzleDragManipulator* d) { NativeObjects.TornDown(d); }
        internal static unsafe void pfm(NozzleDragManipulator* d) { NativeObjects.TornDown(d); }
        internal static unsafe void tnw(PointDragManipulator.ControlPoint* d) { NativeObjects.TornDown(d); }
        internal static unsafe void ohx(FreeformNozzleDragManipulator* d) { NativeObjects.TornDown(d); }
        internal static unsafe void ngc(CBMIdList* d) { NativeObjects.TornDown(d); }

        // Handler instances: one of each kind, built on first use.
        private static unsafe BaseType2Handler* s_baseType2Handler;
        private static unsafe NozzleHandler* s_nozzleHandler;
        private static unsafe Type66HandlerBase* s_type66HandlerBase;
        private static unsafe OPConeHandlerBase* s_opConeHandlerBase;
        private static unsafe OPSolidHandlerBase* s_opSolidHandlerBase;

        private static unsafe T* Instance<T>(ref T* instance) where T : unmanaged
        {
            if (null == instance)
                instance = NativeObjects.Built((T*)Memory.Allocate(32ul));
            return instance;
        }

        internal static unsafe BaseType2Handler* saz() { return Instance(ref s_baseType2Handler); }
        internal static unsafe NozzleHandler* pit() { return Instance(ref s_nozzleHandler); }
        internal static unsafe Type66HandlerBase* trd() { return Instance(ref s_type66HandlerBase); }
        internal static unsafe OPConeHandlerBase* trl() { return Instance(ref s_opConeHandlerBase); }
        internal static unsafe OPSolidHandlerBase* tri() { return Instance(ref s_opSolidHandlerBase); }

        /// <summary>Links the handler to its base: the base's address goes in its first 8 bytes.</summary>
        internal static unsafe void top(Handler* handler, Handler* baseHandler)
        {
            if (null != handler)
                *(Handler**)handler = baseHandler;
        }

        // Handler ids: each call hands out a new one; the fields cache them per handler.
        private static ushort s_lastId;
        private static ushort NextId() { return ++s_lastId; }
        internal static ushort rnd() { return NextId(); }
        internal static ushort rqi() { return NextId(); }
        internal static ushort rwi() { return NextId(); }
        internal static ushort rzp() { return NextId(); }
        internal static ushort sey() { return NextId(); }
        internal static ushort sif() { return NextId(); }
        internal static ushort skx() { return NextId(); }
        internal static ushort npc() { return NextId(); }
        internal static ushort nsg() { return NextId(); }
        internal static ushort nts() { return NextId(); }
        internal static ushort nwm() { return NextId(); }
        internal static ushort oaq() { return NextId(); }
        internal static ushort odk() { return NextId(); }
        internal static ushort ogf() { return NextId(); }
        internal static ushort ojf() { return NextId(); }
        internal static ushort olx() { return NextId(); }
        internal static ushort oop() { return NextId(); }
        internal static ushort org() { return NextId(); }
        internal static ushort ouw() { return NextId(); }
        internal static ushort oyj() { return NextId(); }
        internal static ushort pbo() { return NextId(); }
        internal static ushort peg() { return NextId(); }
        internal static ushort piv() { return NextId(); }
        internal static ushort pmb() { return NextId(); }
        internal static ushort ppf() { return NextId(); }
        internal static ushort psk() { return NextId(); }
        internal static ushort pvs() { return NextId(); }
        internal static ushort qbf() { return NextId(); }
        internal static ushort qej() { return NextId(); }
        internal static ushort qit() { return NextId(); }
        internal static ushort qnx() { return NextId(); }
        internal static ushort qsh() { return NextId(); }
        internal static ushort quz() { return NextId(); }
        internal static ushort qyf() { return NextId(); }
        internal static ushort raw() { return NextId(); }
        internal static ushort rea() { return NextId(); }
        internal static ushort rgt() { return NextId(); }
        internal static ushort rjy() { return NextId(); }
        internal static ushort alb, asd, ayc, bep, bnx, btk, cak, chw, cmc, csb, cyh, dfs, dna, dtc, dzo, ejy, ere, exn, fdo, fjj;
        internal static ushort fvq, gbo, gkp, gxh, hfk, hlc, hrs, hxy, iee, ilw, iqq, ixv, jdc, jsv, jzy, kiv, kqf, kxo;

        internal static unsafe CenterlineMRU* kdo;

        // Transients: the slot holds the id of the live port arrow, 0 for none.
        internal static unsafe void* msTransientElmP = Memory.Allocate(8ul);

        internal static unsafe void nhf(DPoint3d* origin, RotMatrix* orientation, int view, double size, uint color)
        {
            *(long*)msTransientElmP = Transients.AddArrow(*origin, size, color);
        }

        internal static unsafe void mdlTransient_free(void* slot, bool redraw)
        {
            Transients.Free(*(long*)slot);
            *(long*)slot = 0L;
        }

        // Scans and element handles.
        internal static unsafe void nge(CBMIdList* list, DgnModelRef* model, ulong id)
        {
            if (list->count >= 64)
                return;
            list->modelRefs[list->count] = (long)model;
            list->elementIds[list->count] = id;
            list->count++;
        }

        internal static unsafe DgnModelRef* mdlScanCriteria_getModel(ScanCriteria* sc) { return sc->modelRef; }
        internal static unsafe ulong elementRef_getElemID(ElementRefBase* r) { return r->elementId; }
        internal static unsafe ulong tou(ElementHandle* element) { return element->elementId; }
        internal static unsafe DgnModelRef* toe(ElementHandle* element) { return element->modelRef; }
        internal static unsafe void mdlLocate_hideElement(ulong id, DgnModelRef* modelRef, bool hide, bool redraw) { Locate.Hide(id, modelRef); }
        internal static unsafe bool sbf(ElementHandle* element) { return 0ul != element->elementId; }

        internal static unsafe void tqu(EditElementHandle* element, void* agenda, bool fenceDelete, bool silent, void* context)
        {
            Session.Report("element delete processed: " + element->elementId);
        }

        // The base manipulator and transaction calls.
        internal static unsafe bool tub(PointDragManipulator* d, DgnButtonEvent* ev, EditElementHandle* outEeh)
        {
            Session.Report("tub");
            return 0ul != outEeh->elementId;
        }

        internal static unsafe bool tun(PointDragManipulator* d, ElementHandle* element, DgnButtonEvent* ev)
        {
            Session.Report("tun");
            return 0ul != element->elementId;
        }

        internal static unsafe void ttz(PointDragManipulator* d, ElementHandle* element) { Session.Report("ttz"); }
        internal static unsafe void tuc(PointDragManipulator* d, ElementHandle* element, DgnButtonEvent* ev) { Session.Report("tuc"); }
        internal static unsafe void trx(ITransactionHandler* d, ElementHandle* element) { Session.Report("trx"); }
        internal static unsafe void trz(ITransactionHandler* d, ElementHandle* newElement, ElementHandle* oldElement, ChangeTrackAction action, bool* cantBeUndone) { Session.Report("trz"); }

        // Native wide strings: each owns a host block with its NUL-ended characters.
        private static unsafe char* CopyChars(char* source)
        {
            if (null == source)
                return null;
            int length = 0;
            while (source[length] != '\0')
                length++;
            char* chars = (char*)Memory.Allocate((ulong)(length + 1) * sizeof(char));
            if (null != chars)
            {
                for (int i = 0; i < length; i++)
                    chars[i] = source[i];
            }
            return chars;
        }

        internal static unsafe void net(Bentley.Bstdcxx.wstring* d, Bentley.Bstdcxx.wstring* source) { d->chars = CopyChars(source->chars); }

        internal static unsafe void neu(Bentley.Bstdcxx.wstring* d, Bentley.Bstdcxx.wstring* source)
        {
            char* old = d->chars;
            d->chars = CopyChars(source->chars);
            Memory.Free(old);
        }

        internal static unsafe void nex(Bentley.Bstdcxx.wstring* d, long unused)
        {
            Memory.Free(d->chars);
            d->chars = null;
        }
    }
}
