// Stand-in for the CAD host program: it loads an add-in, keeps its keyin table and hooks, and
// holds the session state that the add-in and its native half act on (unmanaged memory, locks,
// the located and selected elements, dialogs, transients, the element handler registry).
// Whatever the host is asked to do is written to standard output and kept in Session.Log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;

namespace Bentley.MstnPlatformNET
{
    public delegate bool UnloadHook(int reason);
    public unsafe delegate void ModelChangedHook(DgnModelRef* modelRef, int changeType);
    public unsafe delegate void DataPointHook(DPoint3d* point, int view);
    public unsafe delegate void CommandWindowHook(void* cmdWindow);

    /// <summary>The base of an add-in: the host builds it and calls Run once on load.</summary>
    public abstract class AddIn
    {
        protected AddIn(IntPtr mdlDesc)
        {
            Descriptor = mdlDesc;
        }

        /// <summary>The host's descriptor of the loaded add-in.</summary>
        public IntPtr Descriptor { get; private set; }

        protected abstract int Run(string[] commandLine);

        /// <summary>The add-in that is loaded, or null.</summary>
        public static AddIn Loaded { get; private set; }

        /// <summary>Builds the assembly's add-in class and runs it.</summary>
        public static unsafe AddIn Load(Assembly assembly)
        {
            Type type = assembly.GetTypes().Single(t => typeof(AddIn).IsAssignableFrom(t) && !t.IsAbstract);
            IntPtr descriptor = (IntPtr)Memory.Allocate(8);
            AddIn addIn = (AddIn)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { descriptor }, null);
            Loaded = addIn;
            Session.Report("add-in loaded: " + type.Name);
            addIn.Run(new string[0]);
            return addIn;
        }

        /// <summary>Calls the unload hook with the reason, then forgets the add-in's keyins and hooks.</summary>
        public static unsafe void Unload(int reason)
        {
            if (null != Session.UnloadHook)
                Session.UnloadHook(reason);
            Session.Clear();
            if (null != Loaded)
                Memory.Free((void*)Loaded.Descriptor);
            Loaded = null;
            Session.Report("add-in unloaded");
        }
    }

    public static class Session
    {
        static readonly Dictionary<string, Action<string>> s_keyins = new Dictionary<string, Action<string>>();

        public static readonly List<string> Log = new List<string>();
        public static UnloadHook UnloadHook;
        public static ModelChangedHook ModelChangedHook;
        public static DataPointHook SelectionDataPointHook;
        public static CommandWindowHook CommandWindowHook;

        /// <summary>Lock values by lock id; a lock not listed is off.</summary>
        public static readonly Dictionary<int, int> Locks = new Dictionary<int, int>();
        /// <summary>Whether the current command runs once only.</summary>
        public static bool SingleShot;
        /// <summary>The tool start flags that the active model meets.</summary>
        public static uint ModelFlags;
        /// <summary>Units of resolution in one master unit of the active model.</summary>
        public static double UorPerMaster = 10000.0;
        /// <summary>Preference blocks that were written, by owner.</summary>
        public static readonly Dictionary<string, byte[]> Preferences = new Dictionary<string, byte[]>();

        public static void Report(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        public static void AddKeyin(string name, Action<string> run)
        {
            s_keyins[name] = run;
        }

        /// <summary>Runs a keyin: its first word names it, the rest is handed over.</summary>
        public static bool RunKeyin(string keyin)
        {
            string[] parts = keyin.Trim().Split(new[] { ' ' }, 2);
            Action<string> run;
            if (!s_keyins.TryGetValue(parts[0], out run))
            {
                Report("unknown keyin: " + parts[0]);
                return false;
            }
            Report("keyin: " + keyin);
            run(parts.Length > 1 ? parts[1] : "");
            return true;
        }

        public static void SendCommand(ulong command, string taskId)
        {
            Report(string.Format("command sent: 0x{0:X16} to {1}", command, taskId));
        }

        public static void Message(int listId, int messageId)
        {
            Report(string.Format("message: {0}/{1}", listId, messageId));
        }

        internal static void Clear()
        {
            s_keyins.Clear();
            UnloadHook = null;
            ModelChangedHook = null;
            SelectionDataPointHook = null;
            CommandWindowHook = null;
        }
    }

    /// <summary>The host's unmanaged heap: zeroed blocks, the kind of object built in each.</summary>
    public static unsafe class Memory
    {
        static readonly Dictionary<IntPtr, ulong> s_blocks = new Dictionary<IntPtr, ulong>();
        static readonly Dictionary<IntPtr, string> s_kinds = new Dictionary<IntPtr, string>();

        /// <summary>Bytes the heap can still hand out.</summary>
        public static long Available = long.MaxValue;

        /// <summary>A zeroed block, or null when the heap has no room.</summary>
        public static void* Allocate(ulong size)
        {
            if ((long)size > Available)
                return null;
            IntPtr block = Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, 1ul));
            for (ulong i = 0; i < size; i++)
                ((byte*)block)[i] = 0;
            s_blocks[block] = size;
            Available -= (long)size;
            return (void*)block;
        }

        public static void Free(void* block)
        {
            ulong size;
            if (!s_blocks.TryGetValue((IntPtr)block, out size))
                return;
            s_blocks.Remove((IntPtr)block);
            s_kinds.Remove((IntPtr)block);
            Available += (long)size;
            Marshal.FreeHGlobal((IntPtr)block);
        }

        public static bool IsLive(void* block)
        {
            return s_blocks.ContainsKey((IntPtr)block);
        }

        public static ulong SizeOf(void* block)
        {
            ulong size;
            s_blocks.TryGetValue((IntPtr)block, out size);
            return size;
        }

        /// <summary>Records the kind of object built in the block; null when it is torn down.</summary>
        public static void SetKind(void* block, string kind)
        {
            if (null == kind)
                s_kinds.Remove((IntPtr)block);
            else
                s_kinds[(IntPtr)block] = kind;
        }

        public static string KindOf(void* block)
        {
            string kind;
            return s_kinds.TryGetValue((IntPtr)block, out kind) ? kind : null;
        }
    }

    /// <summary>The element under the locate point, the selection set and the elements hidden from locate.</summary>
    public static unsafe class Locate
    {
        public static uint CurrentFilePos;
        public static DgnModelRef* CurrentModelRef;
        public static readonly HashSet<Tuple<IntPtr, uint>> Selected = new HashSet<Tuple<IntPtr, uint>>();
        public static readonly HashSet<Tuple<IntPtr, ulong>> Hidden = new HashSet<Tuple<IntPtr, ulong>>();

        public static bool IsSelected(uint filePos, DgnModelRef* modelRef)
        {
            return Selected.Contains(Tuple.Create((IntPtr)modelRef, filePos));
        }

        public static void SelectCurrent()
        {
            Selected.Add(Tuple.Create((IntPtr)CurrentModelRef, CurrentFilePos));
            Session.Report("element selected: " + CurrentFilePos);
        }

        public static void Hide(ulong elementId, DgnModelRef* modelRef)
        {
            Hidden.Add(Tuple.Create((IntPtr)modelRef, elementId));
        }
    }

    /// <summary>Open dialogs by id; each open dialog is a block of host memory.</summary>
    public static unsafe class Dialogs
    {
        static readonly Dictionary<int, IntPtr> s_open = new Dictionary<int, IntPtr>();

        public static void* Open(int id)
        {
            void* dialog = Memory.Allocate(8);
            s_open[id] = (IntPtr)dialog;
            return dialog;
        }

        public static void* Find(int id)
        {
            IntPtr dialog;
            return s_open.TryGetValue(id, out dialog) ? (void*)dialog : null;
        }

        public static void Close(void* dialog)
        {
            foreach (KeyValuePair<int, IntPtr> entry in s_open.Where(e => e.Value == (IntPtr)dialog).ToList())
            {
                s_open.Remove(entry.Key);
                Session.Report("dialog closed: " + entry.Key);
            }
            Memory.Free(dialog);
        }
    }

    /// <summary>Transient graphics: arrows drawn at a point with a size and a colour index.</summary>
    public static class Transients
    {
        public struct Arrow
        {
            public DPoint3d Origin;
            public double Size;
            public uint Color;
        }

        static readonly Dictionary<long, Arrow> s_live = new Dictionary<long, Arrow>();
        static long s_next = 1;

        public static IEnumerable<Arrow> Live
        {
            get { return s_live.Values; }
        }

        public static long AddArrow(DPoint3d origin, double size, uint color)
        {
            s_live[s_next] = new Arrow { Origin = origin, Size = size, Color = color };
            return s_next++;
        }

        public static void Free(long id)
        {
            s_live.Remove(id);
        }
    }

    /// <summary>The element handlers that add-ins registered, by kind.</summary>
    public static unsafe class ElementHandlers
    {
        public static readonly Dictionary<string, IntPtr> Registered = new Dictionary<string, IntPtr>();

        public static void Register(string kind, Handler* handler)
        {
            Registered[kind] = (IntPtr)handler;
            Session.Report("handler registered: " + kind);
        }
    }
}

/// <summary>The host's fence.</summary>
public static class MdlFence
{
    public static bool Defined;

    public static bool IsDefined()
    {
        return Defined;
    }
}

/// <summary>The host's selection tool.</summary>
public static class mdlSelect
{
    public static bool Active;

    public static bool IsActive()
    {
        return Active;
    }
}

/// <summary>The host's command state.</summary>
public static class mdlState
{
    /// <summary>Ends the active tool and starts the default command.</summary>
    public static void StartDefaultCommand()
    {
        Bentley.DgnPlatformNET.DgnTool.EndActiveTool();
        Bentley.MstnPlatformNET.Session.Report("default command started");
    }
}
