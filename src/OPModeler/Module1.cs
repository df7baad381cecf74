/*
 * Wraps native handler and drag-manipulator objects behind static pointer-based calls. The New
 * methods follow one pattern: reserve a fixed number of bytes with toh, run a constructor routine
 * on that block, and hand the block back to tog with the same size if the constructor throws.
 * Handler teardown casts to Type2Handler* and calls tor. Drag-manipulator teardown goes through
 * sdj or pfn on a base pointer type. The Initialize methods, and ntl, each store one call's result
 * in a static field. The remaining members are WString helpers, a scan callback that adds element
 * ids to a list, a port-arrow builder that frees the current transient before drawing, and
 * callbacks that give a fixed answer whatever their arguments.
 */
using System.Runtime.InteropServices;
using Bentley;
using Bentley.DgnPlatform;
using Bentley.ModelingFramework.Handlers;

namespace OPModeler
{
internal partial class Module1
{
	/// <summary>
	/// Returns without reading or writing either pointer.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* placement)
	{
	}

	internal unsafe static void DestroyWString(WString* d)
	{
		// The cast changes only the pointer type, not the address, so nex receives the same memory
		// that d points at, with 0 as its second argument.
		Module1.nex((Bentley.Bstdcxx.wstring*)d, 0L);
	}

	/// <summary>
	/// AssignWString and CopyWString both return d, so calls can be chained. They differ only in
	/// whether neu or net is called.
	/// </summary>
	internal unsafe static WString* AssignWString(WString* d, WString* source)
	{
		// d stays the first argument and source the second; both are cast to the wstring pointer
		// type without any change of address.
		Module1.neu((Bentley.Bstdcxx.wstring*)d, (Bentley.Bstdcxx.wstring*)source);
		return d;
	}

	internal unsafe static WString* CopyWString(WString* d, WString* source)
	{
		Module1.net((Bentley.Bstdcxx.wstring*)d, (Bentley.Bstdcxx.wstring*)source);
		return d;
	}

	/// <summary>
	/// Does nothing with d, so the memory it points at is left exactly as it was.
	/// </summary>
	internal unsafe static void DestroyCharAllocator(std.allocator_char* d)
	{
	}

	/// <summary>
	/// Also leaves d untouched, in the same way as DestroyCharAllocator.
	/// </summary>
	internal unsafe static void DestroyStringBuffer(std.string_val._Bxty* d)
	{
	}

	/// <summary>
	/// Works as a scan callback: callbackArg is read as a CBMIdList*, so the code that starts the
	/// scan must pass a CBMIdList pointer as its argument. For every element that is visited, nge
	/// gets that list, the model taken from scP and the element id taken from elemRef.
	/// </summary>
	internal unsafe static int AddElementToIdList(ElementRefBase* elemRef, void* callbackArg, ScanCriteria* scP)
	{
		Module1.nge((CBMIdList*)callbackArg, Module1.mdlScanCriteria_getModel(scP), Module1.elementRef_getElemID(elemRef));
		// The return value is 0 for every element, whatever nge did with it.
		return 0;
	}

	internal unsafe static void DestroyIdList(CBMIdList* d)
	{
		// Hands the list to ngc. Pair it with the list that AddElementToIdList has been filling.
		Module1.ngc(d);
	}

	/// <summary>
	/// Frees any transient that is already held before nhf builds the new arrow, so the old arrow
	/// and the new one are never both held here.
	/// </summary>
	internal unsafe static void createPortArrow(DPoint3d* pOrigin, RotMatrix* pOrientation, double dimension, int index)
    {
        // Reads the first eight bytes at msTransientElmP as a long. Zero skips the free, so a call
        // with nothing held goes straight on to nhf.
        if (*(long*)Module1.msTransientElmP != 0L)
        {
            Module1.mdlTransient_free(Module1.msTransientElmP, true);
        }
        // The last argument is always index % 4 + 3. For index 0..3 it gives 3..6, and index 5
        // gives 4. C# % keeps the sign of the left side, so index -1 gives 2 and index -3 gives 0.
        // The cast to uint never sees a negative value, because the smallest result is -3 + 3 = 0.
        // The arrow uses half of dimension, so a dimension of 10.0 passes 5.0 on to nhf.
        Module1.nhf(pOrigin, pOrientation, 0, dimension * 0.5, (uint)(index % 4 + 3));
    }

	internal unsafe static BaseType2Handler* GetBaseType2Handler()
	{
		// Passes saz's pointer back unchanged; nothing here caches it.
		return Module1.saz();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BaseType2Handler_ExposeChildren(BaseType2Handler* d, ElementHandle* abc, ExposeChildrenReason reason)
	{
		// Answers true for every handler, element and reason, and none of the arguments is read.
		return true;
	}

	internal unsafe static NozzleHandler* GetNozzleHandler()
	{
		// Passes pit's pointer back unchanged, in the same way that GetBaseType2Handler passes
		// saz's.
		return Module1.pit();
	}

	internal unsafe static void DeleteRefCounted(void* rawMemory, ulong size)
	{
		// Forwards rawMemory and size unchanged; nothing here checks either value.
		Module1.bentleyAllocator_deleteRefCounted(rawMemory, size);
	}

    internal unsafe static void DestroyControlArrowSprite(ComponentDragManipulator.ControlArrowSprite* d)
    {
        // The sprite's address is reinterpreted as a ControlPoint* and handed to tnw, which is the
        // same path that DestroyControlDummy uses.
        Module1.tnw((PointDragManipulator.ControlPoint*)d);
    }

	internal unsafe static void DestroyAxialElbowNozzleDragManipulator(AxialElbowNozzleDragManipulator* d)
	{
		// Axial elbow nozzles are torn down as the NozzleDragManipulator base through pfn, exactly
		// like axial, radial, skew radial and tangential nozzles.
		Module1.pfn((NozzleDragManipulator*)d);
	}

	internal unsafe static void DestroyAxialNozzleDragManipulator(AxialNozzleDragManipulator* d)
	{
		Module1.pfn((NozzleDragManipulator*)d);
	}

	/// <summary>
	/// nlf goes through pfm while DestroyBlockTopNozzleDragManipulator goes through pfn, though both
	/// take a BlockTopNozzleDragManipulator. Keep each one paired with its own call.
	/// </summary>
	internal unsafe static void nlf(BlockTopNozzleDragManipulator* d)
	{
		Module1.pfm((NozzleDragManipulator*)d);
	}

	internal unsafe static void DestroyBlockTopNozzleDragManipulator(BlockTopNozzleDragManipulator* d)
	{
		Module1.pfn((NozzleDragManipulator*)d);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointDragManipulator_GetOrigin(PointDragManipulator* d, DPoint3d* origin)
	{
		// Always reports false and never writes to origin, so a caller must not read origin after
		// this call.
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointDragManipulator_GetNormal(PointDragManipulator* d, DVec3d* normal)
	{
		// Always false; normal is left as it was, in the same way as origin in
		// PointDragManipulator_GetOrigin.
		return false;
	}

	internal unsafe static ulong nmk(PointDragManipulator* d)
	{
		// Returns 200 for any d, and d itself is never read.
		return 200;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nml(PointDragManipulator* d)
	{
		// Answers true without looking at d.
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nmo(ComponentDragManipulator* d, ElementHandle* element, DgnButtonEvent* ev)
	{
		// Answers false for every element and button event.
		return false;
	}

	internal unsafe static ClosureDragManipulator* NewClosureDragManipulator()
	{
		ClosureDragManipulator* result2;
		// toh is asked for 0x250 bytes, which is 592. This count must match the one passed to tog
		// in the finally block below.
		ClosureDragManipulator* ptr = (ClosureDragManipulator*)Module1.toh(0x250uL);
		// flag records whether the constructor step finished. It turns true only after nmq
		// returns, so an exception thrown inside nmq leaves it false.
		bool flag = false;
		try
		{
			// A null block skips construction and returns null. flag is still set, so the finally
			// block does not pass a null pointer to tog.
			if (ptr != null)
			{
				// nmq gets the raw block and 1, and its return value, not ptr, is what the caller
				// receives.
				result2 = Module1.nmq(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				// Runs only when nmq threw. The block goes back with the same 0x250 size, and the
				// exception then continues to the caller, so result2 is never returned in that
				// case.
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void nos(BaseType2Handler* d)
	{
		// A BaseType2Handler is torn down through the same tor call that every handler Destroy
		// here uses.
		Module1.tor((Type2Handler*)d);
	}

	internal unsafe static void DestroyClosureHandler(ClosureHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeClosureHandler()
	{
		// Overwrites alb on every call; nothing here checks whether alb was already set.
		Module1.alb = Module1.npc();
	}

	/// <summary>
	/// Same allocate, construct and free-on-throw pattern as NewClosureDragManipulator, with 0x250
	/// bytes and nqa.
	/// </summary>
	internal unsafe static CrossDragManipulator* NewCrossDragManipulator()
	{
		CrossDragManipulator* result2;
		// 0x250 is 592 bytes, and tog below is given the same size.
		CrossDragManipulator* ptr = (CrossDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.nqa(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyCrossHandler(CrossHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeCrossHandler()
	{
		// Stores nsg's result in asd, following the same one-assignment shape as the other
		// Initialize methods.
		Module1.asd = Module1.nsg();
	}

	internal static void ntl()
	{
		// Same shape as the Initialize methods: it fills ayc from nts and replaces any earlier
		// value.
		Module1.ayc = Module1.nts();
	}

	internal unsafe static void DestroyEccentricReducerDragManipulator(EccentricReducerDragManipulator* d)
	{
		// Component manipulators that are not nozzles are torn down through sdj on the
		// ComponentDragManipulator base.
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyEccentricReducerHandler(EccentricReducerHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeEccentricReducerHandler()
	{
		Module1.bep = Module1.nwm();
	}

	internal unsafe static void DestroyElbowDragManipulator(ElbowDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyElbowOffsetDragManipulator(ElbowOffsetDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyElbowOffsetHandler(ElbowOffsetHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeElbowOffsetHandler()
	{
		Module1.bnx = Module1.oaq();
	}

	internal unsafe static void DestroyElbowOutletDragManipulator(ElbowOutletDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyElbowOutletHandler(ElbowOutletHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeElbowOutletHandler()
	{
		Module1.btk = Module1.odk();
	}

	internal unsafe static EquipmentDragManipulator* NewEquipmentDragManipulator()
	{
		EquipmentDragManipulator* result2;
		// 0x2D0 is 720 bytes, the largest block among these factories, and tog below must get the
		// same size.
		EquipmentDragManipulator* ptr = (EquipmentDragManipulator*)Module1.toh(0x2D0uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				// Unlike most constructors here, oei takes only the block and no second argument.
				result2 = Module1.oei(ptr);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x2D0uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyEquipmentHandler(EquipmentHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeEquipmentHandler()
	{
		Module1.cak = Module1.ogf();
	}

	internal unsafe static FreeformNozzleDragManipulator* NewFreeformNozzleDragManipulator()
	{
		FreeformNozzleDragManipulator* result2;
		// 0x2C8 is 712 bytes, matched by the tog call below.
		FreeformNozzleDragManipulator* ptr = (FreeformNozzleDragManipulator*)Module1.toh(0x2C8uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				// ohd also takes only the block, like oei does.
				result2 = Module1.ohd(ptr);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x2C8uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyFreeformNozzleDragManipulator(FreeformNozzleDragManipulator* d)
	{
		// ohx works on the full freeform type first, and only then does sdj tear the object down
		// as its base. No other Destroy here makes two calls.
		Module1.ohx(d);
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyFreeformNozzleHandler(FreeformNozzleHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeFreeformNozzleHandler()
	{
		Module1.chw = Module1.ojf();
	}

	internal unsafe static GenericDragManipulator* NewGenericDragManipulator()
	{
		GenericDragManipulator* result2;
		// 0x250 bytes, the same size that the closure and cross manipulators use.
		GenericDragManipulator* ptr = (GenericDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.okd(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	/// <summary>
	/// okk, okl and okm all take a GenericDragManipulator and return without acting on it.
	/// </summary>
	internal unsafe static void okk(GenericDragManipulator* d)
	{
	}

	internal unsafe static void okl(GenericDragManipulator* d)
	{
	}

	internal unsafe static void okm(GenericDragManipulator* d)
	{
	}

	internal unsafe static void DestroyGenericHandler(GenericHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeGenericHandler()
	{
		Module1.cmc = Module1.olx();
	}

	internal unsafe static void DestroyHvacDiffuserDragManipulator(HvacDiffuserDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyHvacDiffuserHandler(HvacDiffuserHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeHvacDiffuserHandler()
    {
        // The unqualified csb and oop resolve to the same Module1 members that the other
        // Initialize methods name with a prefix.
        csb = oop();
    }

	internal unsafe static void DestroyHvacEquipmentDragManipulator(HvacEquipmentDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyHvacEquipmentHandler(HvacEquipmentHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeHvacEquipmentHandler()
	{
		Module1.cyh = Module1.org();
	}

	/// <summary>
	/// This matches DeleteRefCounted: the same release call with the same size rule.
	/// </summary>
	internal unsafe static void ose(void* rawMemory, ulong size)
	{
		// Passes both values through unchanged, just as DeleteRefCounted does.
		Module1.bentleyAllocator_deleteRefCounted(rawMemory, size);
	}

	/// <summary>
	/// The dummy control is passed on the same way as the sprite in DestroyControlArrowSprite.
	/// </summary>
	internal unsafe static void DestroyControlDummy(ComponentDragManipulator.ControlDummy* d)
	{
		Module1.tnw((PointDragManipulator.ControlPoint*)d);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HvacLinearDragManipulator_Select(HvacLinearDragManipulator* d, ElementHandle* element, FenceParams* fp, SelectionMode selectMode)
	{
		// Rejects every element in a fence selection, whatever the selection mode.
		return false;
	}

	internal unsafe static HvacLinearDragManipulator* NewHvacLinearDragManipulator()
	{
		HvacLinearDragManipulator* result2;
		// 0x280 is 640 bytes, matched by tog if osh throws.
		HvacLinearDragManipulator* ptr = (HvacLinearDragManipulator*)Module1.toh(0x280uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.osh(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x280uL);
			}
		}
		return result2;
	}

	/// <summary>
	/// Ignores both modelRef and value; nothing is stored.
	/// </summary>
	internal unsafe static void HvacLinearDragManipulator_OnModelChanged(HvacLinearDragManipulator* d, DgnModelRef* modelRef, int value)
	{
	}

	internal unsafe static void DestroyHvacLinearHandler(HvacLinearHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeHvacLinearHandler()
	{
		Module1.dfs = Module1.ouw();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HvacTrouserDragManipulator_Select(HvacTrouserDragManipulator* d, ElementHandle* element, DgnButtonEvent* ev, SelectionMode selectMode)
	{
		// Both Select overloads, the one by button event and the one by fence, answer false
		// without reading their arguments.
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HvacTrouserDragManipulator_Select(HvacTrouserDragManipulator* d, ElementHandle* element, FenceParams* fp, SelectionMode selectMode)
	{
		return false;
	}

	internal unsafe static HvacTrouserDragManipulator* NewHvacTrouserDragManipulator()
	{
		HvacTrouserDragManipulator* result2;
		// 0x280 bytes again, the same size as the HVAC linear manipulator.
		HvacTrouserDragManipulator* ptr = (HvacTrouserDragManipulator*)Module1.toh(0x280uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.ovu(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x280uL);
			}
		}
		return result2;
	}

	/// <summary>
	/// Like the HVAC linear version, this handler does nothing with the model change.
	/// </summary>
	internal unsafe static void HvacTrouserDragManipulator_OnModelChanged(HvacTrouserDragManipulator* d, DgnModelRef* modelRef, int value)
	{
	}

	internal unsafe static void DestroyHvacTrouserHandler(HvacTrouserHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeHvacTrouserHandler()
    {
		Module1.dna = Module1.oyj();
	}

	internal unsafe static MultiStageDragManipulator* NewMultiStageDragManipulator()
	{
		MultiStageDragManipulator* result2;
		// 0x260 is 608 bytes, and ozh runs on the block with 1.
		MultiStageDragManipulator* ptr = (MultiStageDragManipulator*)Module1.toh(0x260uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.ozh(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x260uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyMultiStageHandler(MultiStageHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeMultiStageHandler()
	{
		Module1.dtc = Module1.pbo();
	}

	internal unsafe static void DestroyNestedTeeDragManipulator(NestedTeeDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyNestedTeeHandler(NestedTeeHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeNestedTeeHandler()
	{
		Module1.dzo = Module1.peg();
	}

	internal unsafe static void DestroyNozzleHandler(NozzleHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeNozzleHandler()
	{
		Module1.ejy = Module1.piv();
	}

	internal unsafe static OletDragManipulator* NewOletDragManipulator()
	{
		OletDragManipulator* result2;
		// 0x270 is 624 bytes, the same size that the support and topwork manipulators use.
		OletDragManipulator* ptr = (OletDragManipulator*)Module1.toh(0x270uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.pjt(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x270uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyOletHandler(OletHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeOletHandler()
	{
		Module1.ere = Module1.pmb();
	}

	internal unsafe static OutletCrossDragManipulator* NewOutletCrossDragManipulator()
	{
		OutletCrossDragManipulator* result2;
		// 0x250 bytes, with pmz as the constructor.
		OutletCrossDragManipulator* ptr = (OutletCrossDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.pmz(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyOutletCrossHandler(OutletCrossHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeOutletCrossHandler()
	{
		Module1.exn = Module1.ppf();
	}

	internal unsafe static OutletTeeDragManipulator* NewOutletTeeDragManipulator()
	{
		OutletTeeDragManipulator* result2;
		// 0x250 bytes, with pqd as the constructor.
		OutletTeeDragManipulator* ptr = (OutletTeeDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.pqd(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyOutletTeeHandler(OutletTeeHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeOutletTeeHandler()
	{
		Module1.fdo = Module1.psk();
	}

	internal unsafe static PipeReturnDragManipulator* NewPipeReturnDragManipulator()
	{
		PipeReturnDragManipulator* result2;
		// 0x250 bytes, with pti as the constructor.
		PipeReturnDragManipulator* ptr = (PipeReturnDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.pti(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyPipeReturnHandler(PipeReturnHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializePipeReturnHandler()
	{
		Module1.fjj = Module1.pvs();
	}

	internal unsafe static void DestroyRadialElbowNozzleDragManipulator(RadialElbowNozzleDragManipulator* d)
	{
		// Radial elbow nozzles also go through pfn on the nozzle base.
		Module1.pfn((NozzleDragManipulator*)d);
	}

	internal unsafe static void DestroyRadialNozzleDragManipulator(RadialNozzleDragManipulator* d)
	{
		Module1.pfn((NozzleDragManipulator*)d);
	}

	internal unsafe static ReducerDragManipulator* NewReducerDragManipulator()
	{
		ReducerDragManipulator* result2;
		// 0x250 bytes, with pyz as the constructor.
		ReducerDragManipulator* ptr = (ReducerDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.pyz(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyReducerHandler(ReducerHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeReducerHandler()
	{
		Module1.fvq = Module1.qbf();
	}

	internal unsafe static RingSpacerDragManipulator* NewRingSpacerDragManipulator()
	{
		RingSpacerDragManipulator* result2;
		// 0x268 is 616 bytes, and tog below must be given the same figure.
		RingSpacerDragManipulator* ptr = (RingSpacerDragManipulator*)Module1.toh(0x268uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.qcd(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x268uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyRingSpacerHandler(RingSpacerHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeRingSpacerHandler()
	{
		Module1.gbo = Module1.qej();
	}

	internal unsafe static void DestroySkewRadialNozzleDragManipulator(SkewRadialNozzleDragManipulator* d)
	{
		// Skew radial nozzles share the same pfn teardown.
		Module1.pfn((NozzleDragManipulator*)d);
	}

	internal unsafe static SupportDragManipulator* NewSupportDragManipulator()
	{
		SupportDragManipulator* result2;
		// 0x270 is 624 bytes, with qgm as the constructor.
		SupportDragManipulator* ptr = (SupportDragManipulator*)Module1.toh(0x270uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.qgm(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x270uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroySupportHandler(SupportHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeSupportHandler()
	{
		Module1.gkp = Module1.qit();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TakeoffDragManipulator_Select(TakeoffDragManipulator* d, ElementHandle* element, FenceParams* fp, SelectionMode selectMode)
	{
		// Like the HVAC Select callbacks, this one rejects every fence selection.
		return false;
	}

	internal unsafe static TakeoffDragManipulator* NewTakeoffDragManipulator()
	{
		TakeoffDragManipulator* result2;
		// 0x278 is 632 bytes, the same size as the tap manipulator.
		TakeoffDragManipulator* ptr = (TakeoffDragManipulator*)Module1.toh(0x278uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.qjs(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x278uL);
			}
		}
		return result2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ComponentDeleteManipulator_AcceptElement(ComponentDeleteManipulator* d, ElementHandle* elHandle, WString* cantAcceptReason, ElementAgenda* agenda)
	{
		// Accepts every element and never writes cantAcceptReason or agenda, so neither of them
		// changes.
		return true;
	}

	internal unsafe static int qmh(TakeoffDeleteManipulator* d, EditElementHandle* element)
	{
		// Returns 32768, which is 0x8000, for any element. qmj returns the same value for the
		// fence path whatever the clip flags.
		return 32768;
	}

	internal unsafe static int qmj(TakeoffDeleteManipulator* d, EditElementHandle* element, FenceParams* fp, FenceClipFlags clipFlags)
	{
		// The fence, the clip flags and the element are all left unread.
		return 32768;
	}

	internal unsafe static void DestroyTakeoffHandler(TakeoffHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTakeoffHandler()
	{
		Module1.gxh = Module1.qnx();
	}

	internal unsafe static void DestroyTangentialNozzleDragManipulator(TangentialNozzleDragManipulator* d)
	{
		// Tangential nozzles use the pfn path as well.
		Module1.pfn((NozzleDragManipulator*)d);
	}

	internal unsafe static TapDragManipulator* NewTapDragManipulator()
	{
		TapDragManipulator* result2;
		// 0x278 bytes, with qqa as the constructor.
		TapDragManipulator* ptr = (TapDragManipulator*)Module1.toh(0x278uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.qqa(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x278uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyTapHandler(TapHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTapHandler()
	{
		Module1.hfk = Module1.qsh();
	}

	internal unsafe static void DestroyTeeDragManipulator(TeeDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyTeeHandler(TeeHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTeeHandler()
	{
		Module1.hlc = Module1.quz();
	}

	internal unsafe static TopworkDragManipulator* NewTopworkDragManipulator()
	{
		TopworkDragManipulator* result2;
		// 0x270 bytes, with qvx as the constructor.
		TopworkDragManipulator* ptr = (TopworkDragManipulator*)Module1.toh(0x270uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.qvx(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x270uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyTopworkHandler(TopworkHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTopworkHandler()
	{
		Module1.hrs = Module1.qyf();
	}

	internal unsafe static void DestroyTrayBendDragManipulator(TrayBendDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyTrayBendHandler(TrayBendHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTrayBendHandler()
	{
		Module1.hxy = Module1.raw();
	}

	internal unsafe static TrayCrossDragManipulator* NewTrayCrossDragManipulator()
	{
		TrayCrossDragManipulator* result2;
		// 0x250 bytes, with rbu as the constructor.
		TrayCrossDragManipulator* ptr = (TrayCrossDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.rbu(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyTrayCrossHandler(TrayCrossHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTrayCrossHandler()
    {
		Module1.iee = Module1.rea();
	}

    internal unsafe static void DestroyTrayLeftRightWyeDragManipulator(TrayLeftRightWyeDragManipulator* d)
	{
		Module1.sdj((ComponentDragManipulator*)d);
	}

	internal unsafe static void DestroyTrayLeftRightWyeHandler(TrayLeftRightWyeHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTrayLeftRightWyeHandler()
	{
		Module1.ilw = Module1.rgt();
	}

	internal unsafe static TrayReducerDragManipulator* NewTrayReducerDragManipulator()
	{
		TrayReducerDragManipulator* result2;
		// 0x250 bytes, with rhr as the constructor; tog below must use the same size.
		TrayReducerDragManipulator* ptr = (TrayReducerDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result2 = Module1.rhr(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}

	internal unsafe static void DestroyTrayReducerHandler(TrayReducerHandler* d)
	{
		Module1.tor((Type2Handler*)d);
	}

	internal static void InitializeTrayReducerHandler()
	{
		Module1.iqq = Module1.rjy();
	}

	/// <summary>
	/// Same pattern with 0x250 bytes and rkw.
	/// </summary>
	internal unsafe static TrayTeeDragManipulator* NewTrayTeeDragManipulator()
	{
		TrayTeeDragManipulator* result2;
		TrayTeeDragManipulator* ptr = (TrayTeeDragManipulator*)Module1.toh(0x250uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				// On success the caller owns the result. Nothing in this class frees it, and no
				// Destroy here takes a TrayTeeDragManipulator.
				result2 = Module1.rkw(ptr, 1);
				flag = true;
			}
			else
			{
				result2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.tog(ptr, 0x250uL);
			}
		}
		return result2;
	}
}
}
