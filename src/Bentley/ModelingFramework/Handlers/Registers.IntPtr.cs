/*
 * Adds to each handler register class an overload of RegisterHandler that takes the handler as a
 * System.IntPtr, so callers holding only an IntPtr can register a handler without an unsafe
 * context. Every overload turns the IntPtr into a raw pointer with ToPointer and casts it to
 * Bentley.DgnPlatform.Handler*. It then passes that pointer to the pointer-taking RegisterHandler
 * of the same class. The classes are partial, and this part adds only these wrappers; no state is
 * kept or shared between them.
 */
using System;

namespace Bentley.ModelingFramework.Handlers
{
	public partial class NozzleHhdlRegister
	{
		/// <summary>
		/// The method is unsafe only inside; its signature has no pointer types, so callers need no
		/// unsafe code. handlerPtr must hold the address of a Handler object, and IntPtr.Zero is
		/// passed on as a null pointer.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			// ToPointer yields void*, which C# converts to Handler* only with an explicit cast, so
			// the cast is needed for the call to reach the pointer overload.
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ClosureHhdlRegister
	{
		/// <summary>
		/// Same conversion as the nozzle wrapper; the pointer goes to ClosureHhdlRegister's own
		/// overload, not to any other register here.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class CrossHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class EccentricReducerRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ElbowHhdlRegister
	{
		/// <summary>
		/// The handler reaches ElbowHhdlRegister only; registering it with a different register
		/// needs that class's own wrapper.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ElbowOffsetHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ElbowOutletRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class EquipmentHhdlRegister
	{
		/// <summary>
		/// The cast does not check what lies at the address; a pointer to any other type is passed
		/// on as a Handler* all the same.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class FreeformNozzleHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class GenericHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class HvacDiffuserHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class HvacEquipmentHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class HvacLinearHhdlRegister
	{
		/// <summary>
		/// Like the rest, this returns nothing and only forwards; any result or failure of
		/// registering comes from HvacLinearHhdlRegister's pointer overload.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class HvacTrouserHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class MultiStageHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class NestedTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class OletHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class OutletCrossHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class OutletTeeHhdlRegister
	{
		/// <summary>
		/// The pointer is handed on unchanged, so the Handler object must stay at that address for
		/// as long as the register uses it.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class PipeReturnHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ReducerHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class RingSpacerHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class SupportHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TakeoffDragHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TapHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TeeHhdlRegister
	{
		/// <summary>
		/// Same one-line forwarding; TeeHhdlRegister receives the identical address that was
		/// wrapped in handlerPtr.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TopworkHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayBendHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayCrossHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayLeftRightWyeHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayReducerHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class TrayUpDownTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class ValveHhdlRegister
	{
		/// <summary>
		/// Forwards to ValveHhdlRegister's pointer overload, with the same null and type rules as
		/// the other wrappers.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class WyeHhdlRegister
	{
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class LinearRegister
	{
		/// <summary>
		/// LinearRegister follows the same pattern; its pointer overload receives the Handler* cast
		/// from handlerPtr.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
	public partial class LinearPipeRegister
	{
		/// <summary>
		/// Last wrapper in the set; it forwards to LinearPipeRegister's pointer overload exactly as
		/// the others do.
		/// </summary>
		public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
		{
			RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
		}
	}
}
