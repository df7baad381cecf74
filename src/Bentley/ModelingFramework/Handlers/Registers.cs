// The other half of each register class: it hands the handler to the host's element handler
// registry under the register's kind.
using Bentley.DgnPlatform;
using Bentley.MstnPlatformNET;

namespace Bentley.ModelingFramework.Handlers
{
	public partial class NozzleHhdlRegister
	{
		/// <summary>
		/// Passes the handler pointer on unchanged under a fixed kind name. The method is unsafe
		/// only because its parameter is a pointer, and nothing here checks the pointer or keeps
		/// it.
		/// </summary>
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// Each kind name in this file is the class name without its HhdlRegister or Register
			// ending, for example NozzleHhdlRegister gives "Nozzle". All 37 names differ, so no
			// two classes pass the same name.
			ElementHandlers.Register("Nozzle", handler);
		}
	}
	public partial class ClosureHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Closure", handler);
		}
	}
	public partial class CrossHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Cross", handler);
		}
	}
	public partial class EccentricReducerRegister
	{
		/// <summary>
		/// This class ends in Register rather than HhdlRegister, yet the same rule holds: dropping
		/// Register from EccentricReducerRegister gives "EccentricReducer".
		/// </summary>
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("EccentricReducer", handler);
		}
	}
	public partial class ElbowHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "Elbow" is also the start of "ElbowOffset" and "ElbowOutlet" below. The three
			// strings differ only after their first five letters, so a rename must keep them
			// apart.
			ElementHandlers.Register("Elbow", handler);
		}
	}
	public partial class ElbowOffsetHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("ElbowOffset", handler);
		}
	}
	public partial class ElbowOutletRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// Another class ending in plain Register: ElbowOutletRegister gives "ElbowOutlet".
			ElementHandlers.Register("ElbowOutlet", handler);
		}
	}
	public partial class EquipmentHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "Equipment" and the later "HvacEquipment" differ only by the Hvac prefix, and each
			// is passed as a separate name.
			ElementHandlers.Register("Equipment", handler);
		}
	}
	public partial class FreeformNozzleHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("FreeformNozzle", handler);
		}
	}
	public partial class GenericHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "Generic" follows the same rule as the rest; its class has no handler logic of its
			// own here beyond this call.
			ElementHandlers.Register("Generic", handler);
		}
	}
	public partial class HvacDiffuserHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("HvacDiffuser", handler);
		}
	}
	public partial class HvacEquipmentHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("HvacEquipment", handler);
		}
	}
	public partial class HvacLinearHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "HvacLinear" is kept apart from "Linear" and "LinearPipe" at the end of the file
			// only by its prefix.
			ElementHandlers.Register("HvacLinear", handler);
		}
	}
	public partial class HvacTrouserHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("HvacTrouser", handler);
		}
	}
	public partial class MultiStageHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("MultiStage", handler);
		}
	}
	public partial class NestedTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "NestedTee" ends like "Tee", "OutletTee", "TrayTee" and "TrayUpDownTee", and each of
			// these is passed as its own whole name.
			ElementHandlers.Register("NestedTee", handler);
		}
	}
	public partial class OletHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Olet", handler);
		}
	}
	public partial class OutletCrossHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("OutletCross", handler);
		}
	}
	public partial class OutletTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("OutletTee", handler);
		}
	}
	public partial class PipeReturnHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("PipeReturn", handler);
		}
	}
	public partial class ReducerHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Reducer", handler);
		}
	}
	public partial class RingSpacerHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("RingSpacer", handler);
		}
	}
	public partial class SupportHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Support", handler);
		}
	}
	public partial class TakeoffDragHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("TakeoffDrag", handler);
		}
	}
	public partial class TapHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Tap", handler);
		}
	}
	public partial class TeeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Tee", handler);
		}
	}
	public partial class TopworkHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Topwork", handler);
		}
	}
	public partial class TrayBendHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("TrayBend", handler);
		}
	}
	public partial class TrayCrossHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("TrayCross", handler);
		}
	}
	public partial class TrayLeftRightWyeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// Worked case: TrayLeftRightWyeHhdlRegister minus HhdlRegister gives
			// "TrayLeftRightWye", which matches the string passed here.
			ElementHandlers.Register("TrayLeftRightWye", handler);
		}
	}
	public partial class TrayReducerHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("TrayReducer", handler);
		}
	}
	public partial class TrayTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("TrayTee", handler);
		}
	}
	public partial class TrayUpDownTeeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// "TrayUpDownTee" and "TrayTee" share both prefix and suffix, and the strings differ
			// only in the middle.
			ElementHandlers.Register("TrayUpDownTee", handler);
		}
	}
	public partial class ValveHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Valve", handler);
		}
	}
	public partial class WyeHhdlRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			ElementHandlers.Register("Wye", handler);
		}
	}
	public partial class LinearRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// LinearRegister drops plain Register and passes "Linear". This name is also the start
			// of "LinearPipe" in the next class.
			ElementHandlers.Register("Linear", handler);
		}
	}
	public partial class LinearPipeRegister
	{
		public static unsafe void RegisterHandler(Handler* handler)
		{
			// LinearPipeRegister ends in plain Register, so the name passed is "LinearPipe".
			ElementHandlers.Register("LinearPipe", handler);
		}
	}
}
