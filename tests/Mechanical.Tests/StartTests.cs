/*
 * Sets the add-in's break type to standard, runs the break-duct keyin, and checks that the active
 * tool's kind is the standard break tool.
 */
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;
using Xunit;

namespace Mechanical.Tests
{
    public class StartTests
    {
        [Fact]
        public unsafe void BreakDuctKeyinInstallsTheBreakToolTheGlobalsName()
        {
            // Disposing starts the default command and unloads the add-in, so the next test loads
            // it afresh.
            using (Started start = new Started())
            {
                start.Globals->breakType = BreakTypeEnum.BreakType_Standard;
                Assert.True(Session.RunKeyin("hvacManip_breakDuct"));
                Assert.Equal("StandardBreakTool", Memory.KindOf(((System.IntPtr)DgnTool.ActiveTool).ToPointer()));
            }
        }
    }
}
