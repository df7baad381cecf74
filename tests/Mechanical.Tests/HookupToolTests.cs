/*
 * Drives the hookup tool's settings dialog through the simulated host session. Each test opens the
 * dialog with the HookupTool keyin, finds its controls by name, and checks how control changes
 * reach HVACGlobals, the dialog's events and the active tool. The constructor resets the hookup
 * globals and the fence, writes a temporary angles file, and points OPM_HOOKUP_TOOL_ANGLES_FILE at
 * it before starting the session, so the dialog reads those angles when it opens. Dispose ends the
 * session, then clears the fence, the variable and the file. Tests that rewrite the file or the
 * variable do so before calling Dialog, because the dialog reads them when it opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Bentley.Building.Mechanical;
using Bentley.Building.Mechanical.Api;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Xunit;

namespace Mechanical.Tests
{
    public class HookupToolTests : IDisposable
    {
        /// <summary>
        /// Holds the angle list the dialog loads. Tests that need other content overwrite it before
        /// opening the dialog.
        /// </summary>
        readonly string _anglesFile = Path.GetTempFileName();
        readonly Started _start;

        public HookupToolTests()
        {
            HVACGlobals.HookupType = HookupTypeEnum.Rigid;
            HVACGlobals.HookupInverted = false;
            HVACGlobals.HookupToolUseFence = false;
            HVACGlobals.HookupToolFenceOverlap = false;
            HVACGlobals.HookupAngle = 0;
            MdlFence.Defined = false;
            // Of these seven entries the dialog is expected to keep only 45, 30 and 90; the
            // repeated 45, the 120, the 0 and the non-numeric x are left out.
            File.WriteAllText(_anglesFile, "<HookupAngle><Angle>45</Angle><Angle>30</Angle><Angle>45</Angle><Angle>120</Angle><Angle>0</Angle><Angle>x</Angle><Angle>90</Angle></HookupAngle>");
            Environment.SetEnvironmentVariable("OPM_HOOKUP_TOOL_ANGLES_FILE", _anglesFile);
            // Started last, once the globals and the angle file are in place.
            _start = new Started();
        }

        public void Dispose()
        {
            _start.Dispose();
            MdlFence.Defined = false;
            Environment.SetEnvironmentVariable("OPM_HOOKUP_TOOL_ANGLES_FILE", null);
            File.Delete(_anglesFile);
        }

        /// <summary>
        /// Runs the keyin and expects exactly one settings form to be open. Single fails the test
        /// if the keyin opened none or a second one.
        /// </summary>
        static HookupToolSettings Dialog()
        {
            Session.RunKeyin("HookupTool");
            return Application.OpenForms.OfType<HookupToolSettings>().Single();
        }

        /// <summary>
        /// Searches the form's whole control tree. Single fails the test if the name is missing or
        /// repeated, and the cast fails on a wrong control type.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The class name and the SHAPE property are what the dialog weighs when it judges a port
        /// for flexible duct. In these tests only a ROUND_GAS_PORT with ROUND shape is treated as a
        /// flexible port.
        /// </summary>
        static Port NewPort(string name, string className, string shape)
        {
            ECInstance instance = new ECInstance(className);
            instance["SHAPE"].StringValue = shape;
            return new Port(name, instance);
        }

        [Fact]
        public void KeyinShowsTheDialogResetKeepsItAndAnotherToolClosesIt()
        {
            HookupToolSettings dialog = Dialog();
            HookupTool tool = (HookupTool)DgnTool.ActiveTool;
            Assert.True(dialog.Visible);
            // A fitting result is added so the test can see that the reset clears the old tool's
            // list as well as the new one's.
            tool.FittingResults.Add(new AutoFittingResult(null, BMdAutoFittingResult.ResultTransition, true));

            // Reset replaces the active tool with a new HookupTool but leaves the same dialog
            // open.
            Session.RunKeyin("hvacCmd_reset");

            HookupTool restarted = Assert.IsType<HookupTool>(DgnTool.ActiveTool);
            Assert.NotSame(tool, restarted);
            Assert.Empty(tool.FittingResults);
            Assert.Empty(restarted.FittingResults);
            Assert.Same(dialog, Application.OpenForms.OfType<HookupToolSettings>().Single());
            Assert.False(dialog.IsDisposed);

            // Starting another tool disposes the dialog without running the default command that a
            // user close triggers.
            Session.RunKeyin("hvacManip_joinDuct");

            Assert.True(dialog.IsDisposed);
            Assert.DoesNotContain("default command started", Session.Log);
        }

        [Fact]
        public void ClosingTheDialogStartsTheDefaultCommandWhichEndsTheTool()
        {
            HookupToolSettings dialog = Dialog();

            // A user close is expected to start the default command exactly once and leave no
            // active tool.
            dialog.Close();

            Assert.Null(DgnTool.ActiveTool);
            Assert.Equal(1, Session.Log.Count(line => "default command started" == line));
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void FlexibleTypeEnablesTheLengthAndMovesToAFlexiblePort()
        {
            HookupToolSettings dialog = Dialog();
            List<bool> raised = new List<bool>();
            dialog.HookupTypeChangedEvent += (sender, isFlexible) => raised.Add(isFlexible);
            // Index 0 stays selected while the type is rigid, even though port A is not the
            // flexible one.
            dialog.LoadTerminalDevicePorts(new List<Port> { NewPort("A", "RECT_PORT", "ROUND"), NewPort("B", "ROUND_GAS_PORT", "RECT"), NewPort("C", "ROUND_GAS_PORT", "ROUND") });
            Assert.Equal(0, dialog.TerminalDevicePortSelectedIndex);
            Assert.False(Find<TextBox>(dialog, "_txtAllowable").Enabled);

            // Index 1 of the type combo is Flexible. Choosing it updates the global, enables the
            // length box, raises the event with true and moves the selection to port C, the only
            // round gas port with a round shape.
            Find<ComboBox>(dialog, "_cboType").SelectedIndex = 1;

            Assert.Equal(HookupTypeEnum.Flexible, HVACGlobals.HookupType);
            Assert.True(Find<TextBox>(dialog, "_txtAllowable").Enabled);
            Assert.Equal(new[] { true }, raised);
            Assert.Equal(2, dialog.TerminalDevicePortSelectedIndex);

            // Back to rigid: the length label is disabled along with the box, and the event fires
            // again with false.
            Find<ComboBox>(dialog, "_cboType").SelectedIndex = 0;

            Assert.Equal(HookupTypeEnum.Rigid, HVACGlobals.HookupType);
            Assert.False(Find<Label>(dialog, "_lblAllowable").Enabled);
            Assert.Equal(new[] { true, false }, raised);
        }

        [Fact]
        public void InvertPathAndFenceSetTheGlobalsAndRaiseTheirEvents()
        {
            // The fence must be defined before the dialog opens, or Use Fence starts disabled.
            MdlFence.Defined = true;
            HookupToolSettings dialog = Dialog();
            List<string> raised = new List<string>();
            dialog.InvertSettingChangedEvent += (sender, value) => raised.Add("invert " + value);
            dialog.UseFenceChangedEvent += (sender, value) => raised.Add("fence " + value);
            dialog.FenceModeChangedEvent += (sender, value) => raised.Add("overlap " + value);
            CheckBox useFence = Find<CheckBox>(dialog, "_ckbUseFence");
            ComboBox fenceMode = Find<ComboBox>(dialog, "_cboFence");
            Assert.True(useFence.Enabled);

            Find<CheckBox>(dialog, "_ckbInvertPath").Checked = true;
            Assert.True(HVACGlobals.HookupInverted);
            // Making the path non-invertible clears both InvertPath and the global, and raises the
            // invert event a second time with False.
            dialog.PathInvertible = false;
            Assert.False(HVACGlobals.HookupInverted);
            Assert.False(dialog.InvertPath);

            // Using the fence enables the fence-mode combo and disables the group that holds the
            // angle combo.
            useFence.Checked = true;
            Assert.True(HVACGlobals.HookupToolUseFence);
            Assert.True(fenceMode.Enabled);
            Assert.False(Find<ComboBox>(dialog, "_cboAngle").Parent.Enabled);
            Assert.True(dialog.AllowFenceOperations);
            // Index 1 of the fence-mode combo sets the overlap global.
            fenceMode.SelectedIndex = 1;
            Assert.True(HVACGlobals.HookupToolFenceOverlap);

            useFence.Checked = false;
            Assert.True(Find<ComboBox>(dialog, "_cboAngle").Parent.Enabled);
            Assert.False(dialog.AllowFenceOperations);
            // Events arrive in the order of the changes above, and the fence-mode change fires
            // once.
            Assert.Equal(new[] { "invert True", "invert False", "fence True", "overlap True", "fence False" }, raised);
        }

        [Fact]
        public void WithoutAFenceUseFenceIsDisabledAndNoFenceOperationIsAllowed()
        {
            // The global asks for the fence, yet with no fence defined the dialog disables both
            // fence controls and refuses fence operations.
            HVACGlobals.HookupToolUseFence = true;
            HookupToolSettings dialog = Dialog();

            Assert.False(Find<CheckBox>(dialog, "_ckbUseFence").Enabled);
            Assert.False(Find<ComboBox>(dialog, "_cboFence").Enabled);
            Assert.False(dialog.AllowFenceOperations);
        }

        [Fact]
        public void AllowableLengthShowsMasterUnitsAndReadsZeroForText()
        {
            // The global holds the length in UORs. The dialog shows it divided by UorPerMaster, so
            // 2.5 master units reads back as 2.5.
            HVACGlobals.MaximumFlexLength = 2.5 * Session.UorPerMaster;
            HookupToolSettings dialog = Dialog();
            TextBox length = Find<TextBox>(dialog, "_txtAllowable");

            Assert.Equal(2.5.ToString(), length.Text);
            Assert.Equal(2.5, dialog.AllowableLength);
            // Text that is not a number reads as 0 instead of throwing.
            length.Text = "long";
            Assert.Equal(0.0, dialog.AllowableLength);
            // Restored by hand because the constructor does not reset this global.
            HVACGlobals.MaximumFlexLength = 0;
        }

        [Fact]
        public void AnglesLoadOnlyValidOnesAndTheFirstTakesAnUnsetAngle()
        {
            HookupToolSettings dialog = Dialog();
            ComboBox angles = Find<ComboBox>(dialog, "_cboAngle");

            // The default file yields these three angles. The duplicate, the 0, the 120 and the x
            // are dropped, and file order is kept.
            Assert.Equal(new[] { "45", "30", "90" }, angles.Items.Cast<string>());
            // HookupAngle was 0 from the constructor, so loading adopts the first angle, 45.
            Assert.Equal(45.0, HVACGlobals.HookupAngle);
            Assert.Equal(45.0, dialog.CurrentAngle);
        }

        [Fact]
        public void AddAndRemoveAnglesKeepTheRulesAndClosingWritesThemBack()
        {
            HookupToolSettings dialog = Dialog();
            ComboBox angles = Find<ComboBox>(dialog, "_cboAngle");
            TextBox newAngle = Find<TextBox>(dialog, "_txtAddAngle");
            Button add = Find<Button>(dialog, "_btnAddAngle");
            Button remove = Find<Button>(dialog, "_btnRemoveAngle");

            // A new angle is appended and selected, becomes the hookup angle, and the entry box is
            // cleared.
            newAngle.Text = "60";
            add.PerformClick();
            Assert.Equal("60", angles.Text);
            Assert.Equal(60.0, HVACGlobals.HookupAngle);
            Assert.Equal("", newAngle.Text);
            // 91 is refused, as 120 and 200 are elsewhere: the count stays at 4, but the box is
            // still cleared.
            newAngle.Text = "91";
            add.PerformClick();
            Assert.Equal(4, angles.Items.Count);
            Assert.Equal("", newAngle.Text);

            // Remove drops the selected 60 and falls back to the first angle, 45, which also
            // becomes the global.
            remove.PerformClick();
            Assert.Equal(new[] { "45", "30", "90" }, angles.Items.Cast<string>());
            Assert.Equal(45.0, HVACGlobals.HookupAngle);
            // With index 2 (the 90) selected, Remove is disabled; with index 1 (the 30) selected,
            // it is enabled again.
            angles.SelectedIndex = 2;
            Assert.False(remove.Enabled);
            angles.SelectedIndex = 1;
            Assert.True(remove.Enabled);

            // Closing writes the current list back, so the duplicate and invalid entries of the
            // original file are gone from it.
            dialog.Close();

            Assert.Equal(new[] { "45", "30", "90" }, System.Xml.Linq.XDocument.Load(_anglesFile).Root.Elements("Angle").Select(e => e.Value));
        }

        [Fact]
        public void RemoveAngleKeepsTheLastAngle()
        {
            // A file with a single angle, which Remove must leave in place.
            File.WriteAllText(_anglesFile, "<HookupAngle><Angle>30</Angle></HookupAngle>");
            HookupToolSettings dialog = Dialog();

            Find<Button>(dialog, "_btnRemoveAngle").PerformClick();

            Assert.Equal(new[] { "30" }, Find<ComboBox>(dialog, "_cboAngle").Items.Cast<string>());
        }

        [Theory]
        [InlineData("<HookupAngle><Angle>200</Angle></HookupAngle>")]
        [InlineData("<HookupAngle><Angle>")]
        [InlineData(null)]
        public void NinetyStandsWhenNoAngleLoads(string content)
        {
            // Null content unsets the variable so no file is read at all. The other rows supply an
            // out-of-range angle and broken XML.
            if (null == content)
                Environment.SetEnvironmentVariable("OPM_HOOKUP_TOOL_ANGLES_FILE", null);
            else
                File.WriteAllText(_anglesFile, content);
            HookupToolSettings dialog = Dialog();

            // In every row the dialog falls back to the single angle 90, adopts it as the global
            // and disables Remove.
            Assert.Equal(new[] { "90" }, Find<ComboBox>(dialog, "_cboAngle").Items.Cast<string>());
            Assert.Equal(90.0, HVACGlobals.HookupAngle);
            Assert.False(Find<Button>(dialog, "_btnRemoveAngle").Enabled);
        }

        [Fact]
        public void TerminalPortsFillTheComboAndReportTheChoice()
        {
            HookupToolSettings dialog = Dialog();
            ComboBox ports = Find<ComboBox>(dialog, "_cboTerminalPort");
            // The dialog keeps the port combo's tooltip in its Tag, and the tooltip text follows
            // the selected port's name.
            ToolTip tip = (ToolTip)ports.Tag;
            List<int> raised = new List<int>();
            dialog.PortIndexChangedEvent += (sender, index) => raised.Add(index);

            // With one port the combo stays disabled, even after the lock is released.
            dialog.LoadTerminalDevicePorts(new List<Port> { NewPort("Supply", "ROUND_GAS_PORT", "ROUND") });
            Assert.False(ports.Enabled);
            dialog.LockTerminalDevicePort = false;
            Assert.False(ports.Enabled);

            // Loading two ports enables the combo and selects the first without raising
            // PortIndexChangedEvent; only the user change below raises it.
            dialog.LoadTerminalDevicePorts(new List<Port> { NewPort("Supply", "ROUND_GAS_PORT", "ROUND"), NewPort("Return", "RECT_PORT", "RECT") });
            Assert.True(ports.Enabled);
            Assert.Equal("Supply", tip.GetToolTip(ports));
            Assert.Empty(raised);
            ports.SelectedIndex = 1;
            Assert.Equal(new[] { 1 }, raised);
            Assert.Equal("Return", tip.GetToolTip(ports));
            Assert.Equal(1, dialog.TerminalDevicePortSelectedIndex);

            dialog.LockTerminalDevicePort = true;
            Assert.True(dialog.LockTerminalDevicePort);
            // Turning angle processing off disables the angle group and resets its selection to
            // the first entry.
            dialog.AngleProcessing = false;
            Assert.False(Find<ComboBox>(dialog, "_cboAngle").Parent.Enabled);
            Assert.Equal(0, Find<ComboBox>(dialog, "_cboAngle").SelectedIndex);

            // Removing the ports leaves no selection and disables the combo, still without raising
            // the event.
            dialog.RemoveTerminalDevicePorts();
            Assert.Equal(-1, dialog.TerminalDevicePortSelectedIndex);
            Assert.False(ports.Enabled);
            Assert.Equal(new[] { 1 }, raised);
        }

        /// <summary>
        /// Calls the dialog's private OnDrawItem by reflection on a white 150 by 20 bitmap and
        /// returns the lowest red channel drawn. A gray item therefore yields Color.Gray.R, and
        /// normal text yields something darker.
        /// </summary>
        static int DarkestPixel(HookupToolSettings dialog, ComboBox ports, int index, DrawItemState state)
        {
            using (Bitmap bitmap = new Bitmap(150, 20))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                typeof(HookupToolSettings).GetMethod("OnDrawItem", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dialog, new object[] { ports, new DrawItemEventArgs(graphics, ports.Font, new Rectangle(0, 0, 150, 20), index, state) });
                int darkest = 255;
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        darkest = Math.Min(darkest, bitmap.GetPixel(x, y).R);
                return darkest;
            }
        }

        [Fact]
        public void FlexibleTypeDrawsInvalidPortsGrayAndMovesOffThem()
        {
            // The global is set to Flexible before opening, so the dialog starts in flexible mode.
            HVACGlobals.HookupType = HookupTypeEnum.Flexible;
            HookupToolSettings dialog = Dialog();
            ComboBox ports = Find<ComboBox>(dialog, "_cboTerminalPort");
            dialog.LoadTerminalDevicePorts(new List<Port> { NewPort("Rect", "RECT_PORT", "RECT"), NewPort("Flex", "ROUND_GAS_PORT", "ROUND"), NewPort("Oval", "OVAL_PORT", "ROUND") });

            // Rect is not a flexible port and is drawn gray; Flex is drawn darker.
            Assert.Equal(Color.Gray.R, DarkestPixel(dialog, ports, 0, DrawItemState.None));
            Assert.InRange(DarkestPixel(dialog, ports, 1, DrawItemState.None), 0, Color.Gray.R - 1);
            // After selecting Oval and drawing it as selected, the selection is expected to sit on
            // Flex, the one valid port.
            ports.SelectedIndex = 2;
            DarkestPixel(dialog, ports, 2, DrawItemState.Selected);
            Assert.Equal(1, ports.SelectedIndex);
        }

        [Fact]
        public void FlexibleTypeSelectsNoPortWhenNoneTakesAFlexibleDuct()
        {
            HVACGlobals.HookupType = HookupTypeEnum.Flexible;
            HookupToolSettings dialog = Dialog();

            // Neither port is a round gas port with a round shape, so nothing is selected.
            dialog.LoadTerminalDevicePorts(new List<Port> { NewPort("A", "RECT_PORT", "RECT"), NewPort("B", "ROUND_GAS_PORT", "RECT") });

            Assert.Equal(-1, dialog.TerminalDevicePortSelectedIndex);
        }
    }
}
