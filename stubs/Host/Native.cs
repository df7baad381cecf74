// Stand-in for the CAD host's native types: the geometry structs of Bentley, the native
// string types (Bentley.Bstdcxx, std) and the native structs of Bentley.DgnPlatform. The
// add-in only passes pointers to them, so most are opaque.
namespace Bentley
{
    public enum BentleyStatus
    {
        SUCCESS = 0
    }

    public struct DPoint3d
    {
        public double x;
        public double y;
        public double z;
    }

    public struct DVec3d
    {
        public double x;
        public double y;
        public double z;
    }

    public unsafe struct RotMatrix
    {
        public fixed double form3d[9];
    }

    public unsafe struct Transform
    {
        public fixed double form3d[12];
    }

    /// <summary>A native wide string: the address of its characters, NUL-ended.</summary>
    public unsafe struct WString
    {
        public char* chars;
    }
}

namespace Bentley.Bstdcxx
{
    /// <summary>The native wide string that WString wraps; same layout.</summary>
    public unsafe struct wstring
    {
        public char* chars;
    }
}

namespace std
{
    public struct allocator_char
    {
    }

    public struct string_val
    {
        public struct _Bxty
        {
        }
    }

    public struct gv
    {
    }
}

namespace Bentley.ECN
{
    public struct IAUIDataContext
    {
    }

    public interface IUICommand
    {
        public enum EditActionPriority
        {
        }
    }
}

namespace Bentley.DgnPlatform
{
    public struct Handler
    {
    }

    public struct Type2Handler
    {
    }

    public struct ConeHandler
    {
    }

    public struct SolidHandler
    {
    }

    public struct BrepCellHeaderHandler
    {
    }

    public struct ITransactionHandler
    {
    }

    public struct DgnModelRef
    {
    }

    /// <summary>An element descriptor; the add-in reads only the HVAC element type.</summary>
    public struct MSElementDescr
    {
        public int hvacType;
    }

    /// <summary>An element: its id and the model that holds it.</summary>
    public unsafe struct ElementHandle
    {
        public ulong elementId;
        public DgnModelRef* modelRef;
    }

    public unsafe struct EditElementHandle
    {
        public ulong elementId;
        public DgnModelRef* modelRef;
    }

    public struct ElementRefBase
    {
        public ulong elementId;
    }

    public unsafe struct ScanCriteria
    {
        public DgnModelRef* modelRef;
    }

    public struct DgnButtonEvent
    {
    }

    public struct FenceParams
    {
    }

    public struct ElementAgenda
    {
    }

    public struct Viewport
    {
    }

    public struct DgnTool
    {
    }

    public struct DgnElementSetTool
    {
        public enum UsesSelection
        {
            USES_SS_Required = 2
        }
    }

    public enum SelectionMode
    {
    }

    public enum FenceClipFlags
    {
    }

    public enum ChangeTrackAction
    {
    }

    public enum ExposeChildrenReason
    {
    }
}
