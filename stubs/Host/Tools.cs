// Stand-in for the CAD host's managed tool classes (Bentley.DgnPlatformNET) and its WinForms
// adapter (Bentley.MstnPlatformNET.WinForms). One tool is active at a time: installing a tool
// or starting the default command cleans up the one before.
using System;
using System.Windows.Forms;
using Bentley.MstnPlatformNET;

namespace Bentley.DgnPlatformNET
{
    public enum StatusInt
    {
        Success = 0
    }

    public enum UsesFence
    {
        Check = 1
    }

    public enum RefLocateOption
    {
        SystemDefault = 0
    }

    public class EditElementHandle
    {
    }

    public abstract class DgnTool
    {
        static object s_active;

        /// <summary>The active tool: a DgnTool, the address of a native tool, or null.</summary>
        public static object ActiveTool
        {
            get { return s_active; }
        }

        public void InstallTool()
        {
            EndActiveTool();
            s_active = this;
            Session.Report("tool installed: " + GetType().Name);
            OnPostInstall();
        }

        public static unsafe void InstallNativeTool(void* tool)
        {
            EndActiveTool();
            s_active = (IntPtr)tool;
            Session.Report("tool installed: " + Memory.KindOf(tool));
        }

        /// <summary>Cleans up and uninstalls the active tool.</summary>
        public static void EndActiveTool()
        {
            DgnTool tool = s_active as DgnTool;
            s_active = null;
            if (null != tool)
            {
                tool.OnCleanup();
                tool.OnUninstall();
            }
        }

        /// <summary>The host's reset: a managed tool restarts itself.</summary>
        public static void RestartActiveTool()
        {
            DgnTool tool = s_active as DgnTool;
            if (null != tool)
                tool.OnRestartTool();
        }

        protected virtual void OnPostInstall()
        {
        }

        protected virtual void OnCleanup()
        {
        }

        protected virtual void OnUninstall()
        {
        }

        protected virtual void OnRestartTool()
        {
        }
    }

    public abstract class DgnElementSetTool : DgnTool
    {
        protected abstract bool NeedAcceptPoint();
        protected abstract UsesFence WantFenceClip();
        protected abstract bool AllowDragToBeginPlacement();
        protected abstract bool WantLocateRefFileClip();
        protected abstract RefLocateOption WantLocateReferences();
        public abstract StatusInt OnElementModify(EditElementHandle el);
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>A form that the host shows as a window of an add-in.</summary>
    public class Adapter : Form
    {
        public new bool Modal { get; set; }

        public void AttachAsTopLevelForm(AddIn addIn, bool persistLocation)
        {
            Show();
        }
    }
}
