using System.Collections.Generic;

using Bentley.Building.Mechanical.Api;

namespace Bentley.Building.Mechanical
{
    partial class HookupTool
    {
        private HookupToolSettings _settings;
        /// <summary>
        /// The auto-fitting results the tool keeps while it routes.
        /// </summary>
        internal readonly List<AutoFittingResult> FittingResults = new List<AutoFittingResult>();

        public HookupTool()
        {
        }

        /// <summary>
        /// The restarted tool takes over the settings dialog, so the old tool no longer closes it.
        /// </summary>
        public HookupTool(HookupTool tool)
        {
            _settings = tool._settings;
            tool._settings = null;
        }

        private void ClearFittingState()
        {
            FittingResults.Clear();
        }

        protected override void OnPostInstall()
        {
            if (null == _settings)
            {
                _settings = new HookupToolSettings();
            }
        }

        /// <summary>
        /// A dialog that is already closing started the default command itself.
        /// </summary>
        protected override void OnUninstall()
        {
            if (null != _settings && !_settings.Closing)
            {
                _settings.CloseDialog();
            }
            _settings = null;
        }
    }
}
