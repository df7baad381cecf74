using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Building.Mechanical
    {
    public partial class HookupToolSettings : Bentley.MstnPlatformNET.WinForms.Adapter
        {
        #region Member Variables

        private bool _closedByCommand = false;
        private bool _isClosing = false;
        private System.Windows.Forms.Label _lblType;
        private System.Windows.Forms.Label _lblAllowable;
        private System.Windows.Forms.Label _lblAngle;
        private System.Windows.Forms.Label _lblAddAngle;
        private System.Windows.Forms.ComboBox _cboType;
        private System.Windows.Forms.ComboBox _cboFence;
        private System.Windows.Forms.ComboBox _cboAngle;
        private System.Windows.Forms.CheckBox _ckbInvertPath;
        private System.Windows.Forms.CheckBox _ckbUseFence;
        private System.Windows.Forms.TextBox _txtAllowable;
        private System.Windows.Forms.TextBox _txtAddAngle;
        private System.Windows.Forms.Button _btnAddAngle;
        private System.Windows.Forms.Button _btnRemoveAngle;
        private System.Windows.Forms.Label _lblTerminalPort;
        private System.Windows.Forms.ComboBox _cboTerminalPort;
        private GroupBox _grpMain;
        private GroupBox _grpTop;
        private GroupBox _grpBottom;
        private InvertSettingChangedDelegate _invertSettingChangedEvent = null;
        private PortIndexChangedDelegate _portIndexChangedEvent = null;
        private HookupTypeChangedDelegate _typeChangedEvent = null;
        private UseFenceChangedDelegate _useFenceChangedEvent = null;
        private FenceModeChangedDelegate _fenceModeChangedEvent = null;
        private List<PortInfoHelper> _portInfoList = null;

        #endregion

        #region InitializeComponent
        /// <summary>
        /// Initialize the main dialogs components. This does all the layout for every control on the dialog
        /// </summary>
        private void InitializeComponent()
            {
            Bentley.Building.Mechanical.Api.BMECApi api = Bentley.Building.Mechanical.Api.BMECApi.Instance;
            this.SuspendLayout();
            this._lblType = new System.Windows.Forms.Label();
            this._lblType.AutoSize = true;
            this._lblType.Location = new System.Drawing.Point(16, 20);
            this._lblType.Name = "_lblType";
            this._lblType.Size = new System.Drawing.Size(49, 13);
            this._lblType.Text = api.GetLocalizedString("Type:");
            this._cboType = new System.Windows.Forms.ComboBox();
            this._cboType.Location = new System.Drawing.Point(_lblType.Location.X + _lblType.Size.Width, _lblType.Location.Y);
            this._cboType.Name = "_cboType";
            this._cboType.Size = new System.Drawing.Size(150, 13);
            this._cboType.Items.Add(api.GetLocalizedString("Rigid"));
            this._cboType.Items.Add(api.GetLocalizedString("Flexible"));
            this._cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboType.SelectedIndex = (int)global::HVACGlobals.HookupType - 1;
            this._cboType.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this._ckbInvertPath = new System.Windows.Forms.CheckBox();
            this._ckbInvertPath.Location = new System.Drawing.Point(_cboType.Location.X, _cboType.Size.Height + _cboType.Location.Y + 10);
            this._ckbInvertPath.Name = "_ckbInvertPath";
            this._ckbInvertPath.Text = api.GetLocalizedString("Invert_Path");
            this._ckbInvertPath.Checked = global::HVACGlobals.HookupInverted;
            this._ckbInvertPath.CheckedChanged += new System.EventHandler(this.OnChecked);
            this._ckbUseFence = new System.Windows.Forms.CheckBox();
            this._ckbUseFence.Location = new System.Drawing.Point(_ckbInvertPath.Location.X, _ckbInvertPath.Size.Height + _ckbInvertPath.Location.Y + 10);
            this._ckbUseFence.Name = "_ckbUseFence";
            this._ckbUseFence.Text = api.GetLocalizedString("Use_Fence");
            this._ckbUseFence.Enabled = global::MdlFence.IsDefined();
            this._ckbUseFence.CheckedChanged += new System.EventHandler(this.OnChecked);
            this._cboFence = new System.Windows.Forms.ComboBox();
            this._cboFence.Location = new System.Drawing.Point(_ckbUseFence.Size.Width + _ckbUseFence.Location.X, _ckbUseFence.Location.Y);
            this._cboFence.Name = "_cboFence";
            this._cboFence.Size = new System.Drawing.Size(150, 13);
            this._cboFence.Items.Add(api.GetLocalizedString("Inside"));
            this._cboFence.Items.Add(api.GetLocalizedString("Overlap"));
            this._cboFence.SelectedIndex = global::HVACGlobals.HookupToolFenceOverlap ? 1 : 0;
            this._cboFence.Enabled = global::HVACGlobals.HookupToolUseFence;
            this._cboFence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboFence.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);

            this._lblAllowable = new System.Windows.Forms.Label();
            this._lblAllowable.AutoSize = true;
            this._lblAllowable.Font = new System.Drawing.Font(_lblAllowable.Font, System.Drawing.FontStyle.Bold);
            this._lblAllowable.Location = new System.Drawing.Point(_lblType.Location.X, _cboFence.Size.Height + _cboFence.Location.Y + 20);
            this._lblAllowable.Name = "_lblAllowable";
            this._lblAllowable.Text = api.GetLocalizedString("Allowable_Length_of_Flex");
            this._lblAllowable.Enabled = (HookupTypeEnum.Flexible == global::HVACGlobals.HookupType);
            this._txtAllowable = new System.Windows.Forms.TextBox();
            this._txtAllowable.Location = new System.Drawing.Point(_cboFence.Location.X, _lblAllowable.Location.Y);
            this._txtAllowable.Name = "_txtAllowable";
            this._txtAllowable.Size = new System.Drawing.Size(50, 13);
            this._txtAllowable.Text = UorsToString(global::HVACGlobals.MaximumFlexLength);
            this._txtAllowable.Enabled = _lblAllowable.Enabled;
            this._txtAllowable.LostFocus += new System.EventHandler(this.OnLostFocus);

            this._lblAngle = new System.Windows.Forms.Label();
            this._lblAngle.AutoSize = true;
            this._lblAngle.Location = new System.Drawing.Point(16, 20);
            this._lblAngle.Name = "_lblAngle";
            this._lblAngle.Size = new System.Drawing.Size(49, 13);
            this._lblAngle.Text = api.GetLocalizedString("Choose_Angle:");

            this._cboAngle = new System.Windows.Forms.ComboBox();
            this._cboAngle.Location = new System.Drawing.Point(_lblAngle.Size.Width + _lblAngle.Location.X + 40, _lblAngle.Location.Y);
            this._cboAngle.Name = "_cboAngle";
            this._cboAngle.Size = new System.Drawing.Size(50, 13);
            LoadAnglesFromXML();
            this._cboAngle.Text = global::HVACGlobals.HookupAngle.ToString();
            _cboAngle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboAngle.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);

            this._lblAddAngle = new System.Windows.Forms.Label();
            this._lblAddAngle.AutoSize = true;
            this._lblAddAngle.Location = new System.Drawing.Point(_cboAngle.Location.X + 70, _cboAngle.Location.Y);
            this._lblAddAngle.Name = "_lblAddAngle";
            this._lblAddAngle.Size = new System.Drawing.Size(49, 13);
            this._lblAddAngle.Text = api.GetLocalizedString("Add_New_Angle:");

            this._txtAddAngle = new System.Windows.Forms.TextBox();
            this._txtAddAngle.Location = new System.Drawing.Point(_lblAddAngle.Size.Width + _lblAddAngle.Location.X + 50, _lblAddAngle.Location.Y);
            this._txtAddAngle.Name = "_txtAddAngle";
            this._txtAddAngle.Size = new System.Drawing.Size(40, 13);

            this._btnAddAngle = new System.Windows.Forms.Button();
            this._btnAddAngle.Location = new System.Drawing.Point(16, _txtAddAngle.Location.Y + 40);
            this._btnAddAngle.Name = "_btnAddAngle";
            this._btnAddAngle.Size = new System.Drawing.Size(90, 30);
            this._btnAddAngle.Text = api.GetLocalizedString("Add_Angle");
            this._btnAddAngle.Click += new System.EventHandler(this.OnAddAngleClick);

            this._btnRemoveAngle = new System.Windows.Forms.Button();
            this._btnRemoveAngle.Location = new System.Drawing.Point(_btnAddAngle.Size.Width + _btnAddAngle.Location.X + 10, _btnAddAngle.Location.Y);
            this._btnRemoveAngle.Name = "_btnRemoveAngle";
            this._btnRemoveAngle.Size = new System.Drawing.Size(90, 30);
            this._btnRemoveAngle.Text = api.GetLocalizedString("Remove_Angle");
            this._btnRemoveAngle.Click += new System.EventHandler(this.OnRemoveAngleClick);
            this._btnRemoveAngle.Enabled = ("90" != _cboAngle.Text);

            this._lblTerminalPort = new System.Windows.Forms.Label();
            this._lblTerminalPort.AutoSize = true;
            this._lblTerminalPort.Location = new System.Drawing.Point(16, _btnRemoveAngle.Location.Y + 50);
            this._lblTerminalPort.Name = "_lblTerminalPort";
            this._lblTerminalPort.Size = new System.Drawing.Size(100, 13);
            this._lblTerminalPort.Text = api.GetLocalizedString("Terminal_Device_Port_Connection");

            this._cboTerminalPort = new System.Windows.Forms.ComboBox();
            this._cboTerminalPort.Location = new System.Drawing.Point(_lblTerminalPort.Size.Width + _lblTerminalPort.Location.X + 80, _lblTerminalPort.Location.Y);
            this._cboTerminalPort.Name = "_cboTerminalPort";
            this._cboTerminalPort.Size = new System.Drawing.Size(150, 13);
            this._cboTerminalPort.Enabled = false;
            this._cboTerminalPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cboTerminalPort.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cboTerminalPort.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
            this._cboTerminalPort.DropDownClosed += new System.EventHandler(this.OnDropDownClosed);
            this._cboTerminalPort.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            _cboTerminalPort.Tag = toolTip;

            // _grpMain
            this._grpMain = new System.Windows.Forms.GroupBox();
            this._grpMain.SuspendLayout();
            this._grpMain.Location = new System.Drawing.Point(10, 10);
            this._grpMain.Size = new System.Drawing.Size(390, 335);

            // _grpTop
            this._grpTop = new System.Windows.Forms.GroupBox();
            this._grpTop.SuspendLayout();
            this._grpTop.Location = new System.Drawing.Point(10, 10);
            this._grpTop.Size = new System.Drawing.Size(370, 165);

            // _grpBottom
            this._grpBottom = new System.Windows.Forms.GroupBox();
            this._grpBottom.SuspendLayout();
            this._grpBottom.Location = new System.Drawing.Point(10, _grpTop.Height + _grpTop.Location.Y + 5);
            this._grpBottom.Size = new System.Drawing.Size(370, 140);

            this._grpTop.Controls.Add(_lblType);
            this._grpTop.Controls.Add(_cboType);
            this._grpTop.Controls.Add(_ckbInvertPath);
            this._grpTop.Controls.Add(_ckbUseFence);
            this._grpTop.Controls.Add(_cboFence);
            this._grpTop.Controls.Add(_lblAllowable);
            this._grpTop.Controls.Add(_txtAllowable);
            this._grpTop.ResumeLayout();

            this._grpBottom.Controls.Add(_lblAngle);
            this._grpBottom.Controls.Add(_cboAngle);
            this._grpBottom.Controls.Add(_lblAddAngle);
            this._grpBottom.Controls.Add(_txtAddAngle);
            this._grpBottom.Controls.Add(_btnAddAngle);
            this._grpBottom.Controls.Add(_btnRemoveAngle);
            this._grpBottom.Controls.Add(_lblTerminalPort);
            this._grpBottom.Controls.Add(_cboTerminalPort);
            this._grpBottom.ResumeLayout();

            this._grpMain.Controls.Add(_grpTop);
            this._grpMain.Controls.Add(_grpBottom);
            this._grpMain.ResumeLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 355);
            this.Location = new System.Drawing.Point(80, 320);
            this.Name = "HookupTool";
            this.Text = api.GetLocalizedString("Hookup_Tool");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);

            this.Controls.Add(_grpMain);
            this.ResumeLayout(false);
            }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Event Handler for handling CheckBox changes.
        /// This can handle InvertPath and UseFence checkbox Checked changes.
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.CheckBox</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnChecked(Object sender, System.EventArgs eventArgsIn)
            {
            System.Windows.Forms.CheckBox checkbox = sender as System.Windows.Forms.CheckBox;
            if(checkbox == _ckbInvertPath)
                {
                global::HVACGlobals.HookupInverted = checkbox.Checked;

                if(null != _invertSettingChangedEvent)
                    _invertSettingChangedEvent(this, checkbox.Checked);
                }
            else if(checkbox == _ckbUseFence)
                {
                _cboFence.Enabled = checkbox.Checked;
                global::HVACGlobals.HookupToolUseFence = checkbox.Checked;

                if(_useFenceChangedEvent != null)
                    _useFenceChangedEvent(this, checkbox.Checked);

                // While a fence is used, the angle and port group is disabled. Unchecking the
                // fence re-enables it.
                _grpBottom.Enabled = !checkbox.Checked;
                }

            }

        /// <summary>
        /// Event Handler for handling add angle button click
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.Button</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnAddAngleClick(Object sender, System.EventArgs eventArgsIn)
            {
            string strTemp = _txtAddAngle.Text.Trim();
            double dTemp = 0.0;

            // Only angles greater than 0 and up to 90 are accepted, which is the same range
            // applied when loading. Rejected input is silently cleared.
            if(double.TryParse(strTemp, out dTemp) && dTemp > 0.0 && dTemp <= 90.0)
                {
                // Duplicates are checked by exact text, so "45" and "45.0" would both be kept. The
                // same text-based check is used when loading from the file.
                if(!_cboAngle.Items.Contains(strTemp))
                    _cboAngle.Items.Add(strTemp);

                _txtAddAngle.Text = "";
                _cboAngle.Text = strTemp;
                }
            _txtAddAngle.Text = "";
            }


        /// <summary>
        /// Event Handler for handling remove angle button click
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.Button</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnRemoveAngleClick(Object sender, System.EventArgs eventArgsIn)
            {
            // At least one angle must remain, so the last item is never removed. After a removal
            // the first item becomes selected, which also updates HookupAngle through the change
            // handler.
            if(_cboAngle.Items.Count > 1)
                {
                int iTemp = _cboAngle.SelectedIndex;
                _cboAngle.Items.RemoveAt(iTemp);
                _cboAngle.SelectedIndex = 0;
                }
            }

        /// <summary>
        /// Event Handler for handling the form closing
        /// This also saves Angles to xml.
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.Form</param>
        /// <param name="FormClosingEventArgs">Event Arguments</param>
        private void OnFormClosing(Object sender, System.Windows.Forms.FormClosingEventArgs eventArgsIn)
            {
            Bentley.Building.Mechanical.Api.BMECApi api = Bentley.Building.Mechanical.Api.BMECApi.Instance;
            XmlDocument xmlDoc = new XmlDocument();
            Bentley.Building.Mechanical.Api.BMECInstanceManager instanceManager = api.InstanceManager;
            string path = Bentley.Building.Mechanical.Api.BMECInstanceManager.FindConfigVariableName("OPM_HOOKUP_TOOL_ANGLES_FILE");

            // A null path becomes empty. XmlTextWriter then fails on the empty path, the general
            // catch swallows that failure, and nothing is saved.
            if(String.IsNullOrEmpty(path))
                path = "";

            //Create the Xml doc to save angles
            xmlDoc.LoadXml("<HookupAngle></HookupAngle>");
            // The whole list is rewritten on every close, so the file mirrors the combo's current
            // items, including any that were added or removed.
            xmlDoc.DocumentElement.RemoveAll();

            for(int i = 0; i < _cboAngle.Items.Count; i++)
                {
                XmlElement element = xmlDoc.CreateElement(@"Angle");
                element.InnerText = _cboAngle.Items[i].ToString();

                xmlDoc.DocumentElement.AppendChild(element);
                }

            try
                {
                XmlTextWriter writer = new XmlTextWriter(path, null);
                writer.Formatting = Formatting.Indented;
                xmlDoc.Save(writer);
                writer.Flush();
                writer.Close();
                }
            catch(RuntimeWrappedException rwe)
                {
                System.Diagnostics.Debug.WriteLine(rwe.Message);
                System.Diagnostics.Debug.WriteLine(rwe.StackTrace);
                // This rethrow replaces the original stack trace with this frame's.
                throw rwe;
                }
            catch(System.Exception ex)
                {
                // Save failures are ignored so that closing the dialog never fails because of the
                // angles file.
                string strTemp = ex.ToString(); //Do nothing, this is here for debugging purposes.
                }

            // When the user closes the dialog, the active tool is ended by starting the default
            // command. When CloseDialog drives the close, the command itself is already ending, so
            // this step is skipped.
            if(!_closedByCommand)
                {
                _isClosing = true;
                global::mdlState.StartDefaultCommand();
                }
            }

        /// <summary>
        /// Event Handler for handling dropdown list selection changes.
        /// This handles _cboType, _cboAngle, _cboTerminalPort, and _cboFence
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.ComboBox</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnSelectedIndexChanged(Object sender, System.EventArgs eventArgsIn)
            {
            System.Windows.Forms.ComboBox combobox = sender as System.Windows.Forms.ComboBox;
            if(_cboTerminalPort == combobox)
                {
                System.Windows.Forms.ToolTip toolTip = combobox.Tag as System.Windows.Forms.ToolTip;
                if(null != toolTip)
                    {
                    if((-1) == combobox.SelectedIndex)
                        {
                        toolTip.RemoveAll();
                        }
                    else
                        {
                        // _portInfoList is indexed in step with the combo items; see
                        // LoadTerminalDevicePorts.
                        PortInfoHelper portInfo = _portInfoList[combobox.SelectedIndex];
                        toolTip.SetToolTip(combobox, portInfo.Name);
                        }
                    }

                // The port-changed event is raised only for a real selection, never for -1.
                if((null != _portIndexChangedEvent) &&
                    (-1 != combobox.SelectedIndex))
                    _portIndexChangedEvent(this, combobox.SelectedIndex);
                }
            else if(_cboType == combobox)
                {
                // Combo index 0 is Rigid and 1 is Flexible. The enum is offset by one, so Rigid is
                // 1 and Flexible is 2, matching the reverse mapping in InitializeComponent.
                HookupTypeEnum type = (HookupTypeEnum)(combobox.SelectedIndex + 1);
                bool IsFlexible = 0 != combobox.SelectedIndex;

                _lblAllowable.Enabled = IsFlexible;
                _txtAllowable.Enabled = IsFlexible;
                global::HVACGlobals.HookupType = type;

                if(null != _typeChangedEvent)
                    {
                    _typeChangedEvent(this, HookupTypeEnum.Flexible == type);
                    }

                // Switching to flexible can leave an incompatible port selected, so the selection
                // is moved to the nearest valid port.
                if(HookupTypeEnum.Flexible == type &&
                    -1 != _cboTerminalPort.SelectedIndex &&
                    false == _portInfoList[_cboTerminalPort.SelectedIndex].ValidFlexiblePort())
                    _cboTerminalPort.SelectedIndex = GetNextAvailableIndex(_cboTerminalPort.SelectedIndex);
                }
            else if(_cboAngle == combobox)
                {
                double dTemp = 0.0;
                if(double.TryParse(combobox.Text, out dTemp))
                    {
                    global::HVACGlobals.HookupAngle = dTemp;
                    // The "90" entry cannot be removed. It is also the fallback that is added when
                    // nothing else loads.
                    _btnRemoveAngle.Enabled = ("90" != combobox.Text);
                    }
                }
            else if(_cboFence == combobox)
                {
                if(null != _fenceModeChangedEvent)
                    {
                    _fenceModeChangedEvent(this, 1 == _cboFence.SelectedIndex);
                    }

                // The fence mode global is updated whether or not anyone listens. Index 1 means
                // Overlap.
                global::HVACGlobals.HookupToolFenceOverlap = 1 == _cboFence.SelectedIndex;
                }
            }

        /// <summary>
        /// Event Handler for the allowable length textbox losing focus.
        /// The length is kept in units of resolution; text that is no number gives 0.
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.TextBox</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnLostFocus(Object sender, System.EventArgs eventArgsIn)
            {
            global::HVACGlobals.MaximumFlexLength = AllowableLength * Bentley.MstnPlatformNET.Session.UorPerMaster;
            }

        /// <summary>
        /// Event Handler for handling the drop down list closing.
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.ComboBox</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnDropDownClosed(Object sender, System.EventArgs e)
            {
            System.Windows.Forms.ToolTip toolTip = _cboTerminalPort.Tag as System.Windows.Forms.ToolTip;
            if(null != toolTip)
                toolTip.Hide(_cboTerminalPort);
            }

        /// <summary>
        /// Event Handler for when the owner draw combobox is going to paint an item
        /// The item will be painted gray and marked not selectable (in the MouseHover event) if we 
        /// are in flex mode and not an acceptable port.
        /// In this function we are checking the mouse hover event, if the item is not valid we display
        /// the tool tip. Otherwise we hide it.
        /// </summary>
        /// <param name="Object">Sending object of type System.Windows.Forms.ComboBox</param>
        /// <param name="EventArgs">Event Arguments</param>
        private void OnDrawItem(Object @object, System.Windows.Forms.DrawItemEventArgs e)
            {
            if(-1 != e.Index)
                {
                HookupTypeEnum type = (HookupTypeEnum)(_cboType.SelectedIndex + 1);
                PortInfoHelper portInfo = _portInfoList[e.Index];
                // A port counts as invalid when flexible mode is on and the port does not accept a
                // flexible connection, or when the whole combo is disabled. Invalid ports are
                // drawn gray.
                bool bIsInvalid = (HookupTypeEnum.Flexible == type && false == portInfo.ValidFlexiblePort()) || !_cboTerminalPort.Enabled;

                // In an owner-drawn list, the Selected state marks the item under the mouse while
                // the list is open.
                if(0 != (e.State & DrawItemState.Selected))//We are mousing over
                    {
                    if(bIsInvalid)
                        {
                        // A disabled or invalid port is never left selected. Selection jumps to
                        // the nearest valid flexible port before drawing, and the redraw then
                        // paints the new choice. GetNextAvailableIndex can return -1, which clears
                        // the selection.
                        _cboTerminalPort.SelectedIndex = GetNextAvailableIndex(e.Index);
                        _cboTerminalPort.Invalidate();
                        return;
                        }
                    else
                        {
                        if(_cboTerminalPort.DroppedDown)
                            {
                            System.Windows.Forms.ToolTip toolTip = _cboTerminalPort.Tag as System.Windows.Forms.ToolTip;
                            if(null != toolTip)
                                {
                                PortInfoHelper tempPortInfo = _portInfoList[e.Index];
                                System.Windows.Forms.Cursor cursor = _cboTerminalPort.Cursor;
                                System.Drawing.Point cursorPos = System.Windows.Forms.Cursor.Position;
                                System.Drawing.Point intersect = _cboTerminalPort.PointToClient(cursorPos);

								// The tooltip is offset 20 pixels below the cursor because the
								// cursor size is not known here. This keeps the tip from sitting
								// under the pointer.
								toolTip.Show(tempPortInfo.Name, _cboTerminalPort, intersect.X, intersect.Y + 20); //Hardcoded 20.. No way of knowing
                                                                                                                  //Cursor height/width
                                }
                            }
                        }
                    }

                e.DrawBackground();
                System.Drawing.RectangleF rectangle = e.Bounds;
                System.Drawing.Brush brush;

                if(bIsInvalid)
                    brush = System.Drawing.Brushes.Gray;
                else
                    brush = System.Drawing.Brushes.Black;

                e.Graphics.DrawString(portInfo.Name, e.Font, brush, rectangle, System.Drawing.StringFormat.GenericDefault);
                e.DrawFocusRectangle();
                }
            }
        #endregion

        #region Private Member Functions
        /// <summary>
        /// Read in defined angles from the xml given by the Environment Variable "OPM_HOOKUP_TOOL_ANGLES_FILE"
        /// </summary>
        private void LoadAnglesFromXML()
            {
            XmlTextReader xmlReader = null;
            try
                {
                Bentley.Building.Mechanical.Api.BMECApi api = Bentley.Building.Mechanical.Api.BMECApi.Instance;
                Bentley.Building.Mechanical.Api.BMECInstanceManager instanceManager = api.InstanceManager;
                string path = Bentley.Building.Mechanical.Api.BMECInstanceManager.FindConfigVariableName("OPM_HOOKUP_TOOL_ANGLES_FILE");
                if(!String.IsNullOrEmpty(path))
                    {
                    xmlReader = new XmlTextReader(path);
                    // External resolution is turned off, so DTDs and entities in the angles file
                    // are never fetched.
                    xmlReader.XmlResolver = null;
                    _cboAngle.Items.Clear();
                    while(!xmlReader.EOF)
                        {
                        // ReadElementString moves the reader past the element onto the next node,
                        // so only other nodes are stepped over with Read.
                        if(!xmlReader.Name.Equals(@"Angle"))
                            xmlReader.Read();
                        else
                            {
                            string strTemp = xmlReader.ReadElementString(@"Angle");
                            double dTemp = 0.0;
                            bool bRet = double.TryParse(strTemp, out dTemp);
                            if(bRet && dTemp > 0.0 && dTemp <= 90.0 && !_cboAngle.Items.Contains(strTemp))
                                _cboAngle.Items.Add(strTemp);
                            }
                        }
                    }
                //Default to add 90 if there is nothing loaded in
                if(0 == _cboAngle.Items.Count)
                    _cboAngle.Items.Add("90");
                }
            catch(RuntimeWrappedException rwe)
                {
                System.Diagnostics.Debug.WriteLine(rwe.Message);
                System.Diagnostics.Debug.WriteLine(rwe.StackTrace);
                throw rwe;
                }
            catch(System.Exception ex)
                {
                // On any read failure, "90" is appended. The combo may already hold angles parsed
                // before the failure, so the list can end up partially filled.
                _cboAngle.Items.Add("90");
                string strTemp = ex.ToString(); //Do nothing, this is here for debugging purposes.
                }
            finally
                {
                // Runs on success and failure alike, so the combo always has a selection. The load
                // above always leaves at least one item, either from the file or the "90"
                // fallback, so index 0 is valid. A stored angle of 0 is taken as unset and
                // replaced by the first listed angle. The reader is closed here, so a file that
                // fails partway is not left open.
                if(null != xmlReader)
                    xmlReader.Close();
                _cboAngle.SelectedIndex = 0;
                if(0 == (int)global::HVACGlobals.HookupAngle)
                    global::HVACGlobals.HookupAngle = this.CurrentAngle;
                }
            }

        /// <summary>
        /// Show a length in units of resolution in the active model's master units
        /// </summary>
        /// <param name="uors">length in units of resolution</param>
        /// <return>the length in master units</return>
        private string UorsToString(double uors)
            {
            return (uors / Bentley.MstnPlatformNET.Session.UorPerMaster).ToString();
            }

        /// <summary>
        /// Remove and dispose of all the loaded in terminal device ports and clear the array
        /// </summary>
        private void ClearHelper()
            {
            foreach(Object portInfo in _portInfoList)
                {
                // Each helper is disposed only if it implements IDisposable.
                System.IDisposable dispose = portInfo as System.IDisposable;
                if(null != dispose)
                    dispose.Dispose();
                }
            _portInfoList.Clear();
            }

        /// <summary>
        /// Findthe next valid Device port in the drop down        
        /// </summary>
        /// <param name="selectedIndex">last selected index</param>
        /// <return>next valid item in the combo box, -1 when not found</return>
        private int GetNextAvailableIndex(int selectedIndex)
            {
            int iRetIndex = -1;
            // With one port, index 0 is returned even if it is not a valid flexible port. This
            // lets the only port stay selected.
            if(1 == _portInfoList.Count)
                return (0);

            // The search moves forward from the current index first, then backward. For example,
            // with ports [bad, ok, bad, ok] and current index 2, it returns 3. With [ok, bad, bad]
            // and current index 2, it returns 0.
            for(int index = selectedIndex + 1; index < _portInfoList.Count; index++) //Try after first
                {
                if(_portInfoList[index].ValidFlexiblePort())
                    {
                    iRetIndex = index;
                    break;
                    }
                }

            if(-1 == iRetIndex) //Try before if we didnt find anythign
                {
                for(int index = selectedIndex - 1; index >= 0; index--)
                    {
                    if(_portInfoList[index].ValidFlexiblePort())
                        {
                        iRetIndex = index;
                        break;
                        }
                    }
                }
            return iRetIndex;
            }

        #endregion

        #region Public Events
        /// <summary>
        /// A public event that defines a Delegate Declaration for 
		/// Event Handlers - Use FenceMode Checkbox
        /// </summary>
        public event FenceModeChangedDelegate FenceModeChangedEvent
            {
            add { _fenceModeChangedEvent += value; }
            remove { _fenceModeChangedEvent -= value; }
            }

        /// <summary>
        /// A public event that defines a Delegate Declaration for 
		/// Event Handlers - Use Fence Checkbox
        /// </summary>
        public event UseFenceChangedDelegate UseFenceChangedEvent
            {
            add { _useFenceChangedEvent += value; }
            remove { _useFenceChangedEvent -= value; }
            }

        /// <summary>
        /// A public event that defines a Delegate Declaration for 
		/// Event Handlers - Type Combo Box changed
        /// </summary>
        public event HookupTypeChangedDelegate HookupTypeChangedEvent
            {
            add { _typeChangedEvent += value; }
            remove { _typeChangedEvent -= value; }
            }

        /// <summary>
        /// A public event that defines a Delegate Declaration for 
		/// Event Handlers - Terminal Device Combo Box changed
        /// </summary>
        public event PortIndexChangedDelegate PortIndexChangedEvent
            {
            add { _portIndexChangedEvent += value; }
            remove { _portIndexChangedEvent -= value; }
            }

        /// <summary>
        /// A public event that defines a Delegate Declaration for 
		/// Event Handlers - Invert Path Checkbox Checked
        /// </summary>
        public event InvertSettingChangedDelegate InvertSettingChangedEvent
            {
            add { _invertSettingChangedEvent += value; }
            remove { _invertSettingChangedEvent -= value; }
            }
        #endregion

        #region Public Functions
        /// <summary>
        /// Close the Dialog from us not the user.
        /// </summary>
        public void CloseDialog()
            {
            _closedByCommand = true;
            _isClosing = true;
            Close();
            }

        /// <summary>
        /// Loop through all the ports it was given from the controller and the
        /// controller in turn adds the names to the drop down list.
        /// </summary>
        public void LoadTerminalDevicePorts(List<Bentley.Building.Mechanical.Components.Port> ports)
            {
            // The handler is detached while the list is rebuilt. Otherwise clearing and refilling
            // would fire the port-changed event and tooltip updates against a half-filled
            // _portInfoList.
            _cboTerminalPort.SelectedIndexChanged -= this.OnSelectedIndexChanged;
            _cboTerminalPort.Items.Clear();
            // _portInfoList and the combo items must stay index-aligned, since handlers index one
            // by the other. Both are cleared and refilled together.
            ClearHelper();

            foreach(Bentley.Building.Mechanical.Components.Port port in ports)
                {
                //Set up port helper classes
                Bentley.Building.Mechanical.Api.DimensionResolver resolver = new Bentley.Building.Mechanical.Api.DimensionResolver(port);
                Bentley.Building.Mechanical.Components.BMechEndData portEndData = resolver.EndData;
                string shapeName = port.Instance.ClassDefinition.Name;
                PortInfoHelper portInfo = new PortInfoHelper(port.Name, shapeName, portEndData.Shape);

                _portInfoList.Add(portInfo);
                _cboTerminalPort.Items.Add(port.Name);
                }

            if(_cboTerminalPort.Items.Count > 0)
                {
                HookupTypeEnum type = (HookupTypeEnum)(_cboType.SelectedIndex + 1);
                // With a single port there is nothing to choose, so the combo stays disabled.
                // LockTerminalDevicePort also leaves a single-port list untouched.
                _cboTerminalPort.Enabled = 1 != _cboTerminalPort.Items.Count;
                // In flexible mode, GetNextAvailableIndex(-1) scans from index 0 for the first
                // valid flexible port. It returns -1 when there is none, and the guard below skips
                // the tooltip in that case.
                int indexSelected = (HookupTypeEnum.Flexible == type) ? GetNextAvailableIndex(-1) : 0;
                _cboTerminalPort.SelectedIndex = indexSelected;

                //Set Tool Tip
                System.Windows.Forms.ToolTip toolTip = _cboTerminalPort.Tag as System.Windows.Forms.ToolTip;
                if(null != toolTip && -1 != _cboTerminalPort.SelectedIndex)
                    {
                    PortInfoHelper portInfo = _portInfoList[_cboTerminalPort.SelectedIndex];

                    toolTip.SetToolTip(_cboTerminalPort, portInfo.Name);
                    }
                }

            _cboTerminalPort.SelectedIndexChanged += this.OnSelectedIndexChanged;
            }

        /// <summary>
        /// Remove and dispose of all the loaded in terminal device ports and clear the array
        /// </summary>
        public void RemoveTerminalDevicePorts()
            {
            _cboTerminalPort.SelectedIndex = -1;
            _cboTerminalPort.Items.Clear();
            _cboTerminalPort.Enabled = false;
            //Remove Port Data
            ClearHelper();
            }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get/Set whether the _cboTerminalPort combo box is locked, that is not enabled
        /// </summary>
        public bool LockTerminalDevicePort
            {
            get { return !_cboTerminalPort.Enabled; }
            set
                {
                if(1 != _cboTerminalPort.Items.Count)
                    {
                    // Setting this to true disables the combo, so the value is the inverse of
                    // Enabled, as the getter also reads it.
                    _cboTerminalPort.Enabled = !value;
                    }
                }
            }

        public bool AngleProcessing
            {
            set
                {
                if(value)
                    {
                    _grpBottom.Enabled = true;
                    }
                else
                    {
                    // Turning angle processing off resets to the first angle before locking the
                    // group.
                    _cboAngle.SelectedIndex = 0;
                    _grpBottom.Enabled = false;
                    }
                }
            }

        /// <summary>
        /// Get the value of the allowable length textbox
        /// </summary>
        public double AllowableLength
            {
            get
                {
                double dRetVal = 0.0;
                // Text that does not parse gives 0.
                if(double.TryParse(_txtAllowable.Text, out dRetVal))
                    return dRetVal;
                return 0.0;
                }
            }

        /// <summary>
        /// return if the form is closing
        /// </summary>
        public bool Closing
            {
            get { return _isClosing; }
            }

        /// <summary>
        /// Get the selected index of the _cboTerminalPort combo box
        /// </summary>
        public int TerminalDevicePortSelectedIndex
            {
            get
                {
                if(_cboTerminalPort.Items.Count > 0)
                    return _cboTerminalPort.SelectedIndex;
                else
                    return -1;

                }
            }

        /// <summary>
        /// Return if the invert path is checked or not
        /// </summary>
        public bool InvertPath
            {
            get { return _ckbInvertPath.Checked; }
            }

        /// <summary>
        /// Return if allow fence operations is true or false
        /// </summary>
        public bool AllowFenceOperations
            {
            // A fence counts only when the checkbox is both enabled and checked.
            get { return _ckbUseFence.Enabled && _ckbUseFence.Checked; }
            }


        /// <summary>
        /// Get the value of the currently selected item in the _cboAngle combo box
        /// </summary>
        public double CurrentAngle
            {
            get
                {
                double dRetVal = 0.0;
                // SelectedItem must be non-null, which the load guarantees by always selecting
                // index 0.
                if(double.TryParse(_cboAngle.SelectedItem.ToString(), out dRetVal))
                    return dRetVal;
                return 0.0;
                }
            }

        /// <summary>
        /// Get/Set if the invert path checkbox is invertible or not
        /// </summary>
        public bool PathInvertible
            {
            get { return _ckbInvertPath.Enabled; }
            set
                {
                _ckbInvertPath.Enabled = value;
                // A path that cannot be inverted is also unchecked. This raises OnChecked, which
                // updates HookupInverted and notifies listeners.
                if(!value)
                    _ckbInvertPath.Checked = false;
                }
            }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for the tool settings dialogue
        /// </summary>
        public HookupToolSettings()
            {
            bool constructed = false;
            try
                {
                bool isSelectToolActive = global::mdlSelect.IsActive();
                bool isFenceDefined = global::MdlFence.IsDefined();
                bool isToolUseFence = global::HVACGlobals.HookupToolUseFence;
                _portInfoList = new List<PortInfoHelper>();

                InitializeComponent();

                // The checkbox is ticked only when a fence exists and the saved setting asks for
                // it. Setting Checked here runs OnChecked, which may disable the bottom group.
                bool checkFence = isFenceDefined && isToolUseFence;

                this._ckbUseFence.Checked = checkFence;
                this._ckbUseFence.Enabled = isFenceDefined;
                this._cboFence.Enabled = checkFence;

                // While the selection tool is active, the angle and port group starts disabled.
                if(this._grpBottom.Enabled && isSelectToolActive)
                    {
                    this._grpBottom.Enabled = false;
                    }

                // Call off to Instance.MatchLifetime to attach the dialog to MicroStation.
                Bentley.Building.Mechanical.Api.BMECApi api = Bentley.Building.Mechanical.Api.BMECApi.Instance;

                this.Modal = false;
                this.AttachAsTopLevelForm(api.MatchLifetime, true);

                // The flag marks successful construction. If anything above throws, the finally
                // block disposes the partly built form.
                constructed = true;
                }
            finally
                {
                if(!constructed)
                    base.Dispose(true);
                }
            }

        /// <summary>
        /// Destuctor for the tool settings dialogue
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)]bool disposing)
            {
            if(disposing)
                {
                try
                    {
                    System.Windows.Forms.ToolTip toolTip = (null != _cboTerminalPort) ? _cboTerminalPort.Tag as System.Windows.Forms.ToolTip : null;
                    if(null != toolTip)
                        toolTip.Dispose();

                    if(null != _portInfoList)
                        {
                        this.ClearHelper();

                        // A List<T> does not implement IDisposable, so this cast always yields
                        // null. The port helpers themselves are disposed by ClearHelper.
                        IDisposable dispose = _portInfoList as IDisposable;
                        if(null != dispose)
                            dispose.Dispose();

                        _portInfoList = null;
                        }
                    }
                finally
                    {
                    base.Dispose(disposing);
                    }
                }
            else
                {
                base.Dispose(disposing);
                }
            }
        #endregion
        }//End of HookupToolSettings
    }//End of namespace Bentley.Building.Mechanical
