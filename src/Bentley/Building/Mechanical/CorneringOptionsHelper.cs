/*
 * Saves the corner-fitting settings held in the tool state container and puts them back later.
 * SetOptions reads the current values into a new BendCorneringOption or ElbowCorneringOption and
 * keeps it, then lets the given option write its own overrides. RestoreOptions has the kept object
 * write its values again. RestoreOptions does nothing before SetOptions has run. A second
 * SetOptions call without a restore snapshots state that already holds the first overrides.
 */
using System;

using System.Runtime.InteropServices;
using System.Globalization;

using Bentley.ApplicationFramework.Interfaces;

namespace Bentley.Building.Mechanical
{
    public class CorneringOptionsHelper
    {
        /// <summary>
        /// The snapshot from the last SetOptions call. It is null before any call, and also when
        /// the corner option key is absent or holds neither "0" nor "1".
        /// </summary>
        private ICorneringOption _currentSettings;

        public CorneringOptionsHelper()
        {
            _currentSettings = null;
        }

        public void SetOptions(ICorneringOption options)
        {
            // The snapshot must be taken before options.SetOverrides runs, since that call
            // overwrites the same keys.
            _currentSettings = GetCurrentOptions();
            // options must not be null; a null argument raises NullReferenceException after the
            // old snapshot has already been replaced.
            options.SetOverrides();
        }

        public void RestoreOptions()
        {
            if (null != _currentSettings)
            {
               _currentSettings.SetOverrides();
            }
        }

        private ICorneringOption GetCurrentOptions()
        {
            Api.BMECApi instance = Api.BMECApi.Instance;
            IToolStateInstanceContainer stateContainer = instance.ToolStateInstanceContainer;
            IToolStateInstance optionInstance = stateContainer["AUTOFIT_CORNER_OPTION"];
            
            if (null == optionInstance)
            {
                return null;
            }

            ICorneringOption currentOptions = null;
            // "0" selects the elbow branch and "1" the bend branch, matching what the two
            // SetOverrides methods write; any other text falls through and null is returned.
            if ("0" == optionInstance.Value)
            {
                ElbowCorneringOption elbowOption = new ElbowCorneringOption();
                IToolStateInstance radiusInstance = stateContainer["AUTOFIT_ELBOW_RADIUS"];
                if (null != radiusInstance)
                {
                    // Maps the stored radius name back to an index, the inverse of the
                    // GetElbowRadiusTypeAtIndex call made when writing.
                    int radiusType = instance.FittingManager.GetElbowRadiusTypeIndex(radiusInstance.Value);
                    // A negative result such as -1 is clamped to 0, so RadiusType never holds a
                    // negative value.
                    if (0 > radiusType)
                    {
                        radiusType = 0;
                    }
                    elbowOption.RadiusType = radiusType;
                }
                IToolStateInstance angleInstance = stateContainer["AUTOFIT_ELBOW_ANGLE"];
                if (null != angleInstance)
                {
                    // Only "90" and "45" are recognised; any other angle keeps the constructor's
                    // default of STOCKELBOW_90.
                    if ("90" == angleInstance.Value)
                    {
                        elbowOption.StockElbow = StockElbowEnum.STOCKELBOW_90;
                    }
                    else if ("45" == angleInstance.Value)
                    {
                        elbowOption.StockElbow = StockElbowEnum.STOCKELBOW_45;
                    }
                }
                // optionInstance is reused here, and the corner option value is no longer needed
                // after this point.
                optionInstance = stateContainer["AUTOFIT_ELBOW_PLACE_TRIM"];
                if (null != optionInstance)
                {
                    elbowOption.PlaceTrimmed = GetBooleanValue(optionInstance.Value);
                }
                currentOptions = elbowOption;
            }
            else if ("1" == optionInstance.Value)
            {
                BendCorneringOption bendOption = new BendCorneringOption();
                IToolStateInstance bendInstance = stateContainer["AUTOFIT_BEND_RADIUS"];
                if (null != bendInstance)
                {
                    // A missing key keeps 0.0, and unparseable text such as "abc" also yields a
                    // radius of 0.
                    bendOption.Radius = GetDoubleValue(bendInstance.Value);
                }
                bendInstance = stateContainer["AUTOFIT_BEND_RADIUS_FACTOR"];
                if (null != bendInstance)
                {
                    bendOption.RadiusFactor = GetDoubleValue(bendInstance.Value);
                }
                bendInstance = stateContainer["AUTOFIT_BEND_LENGTH_TO"];
                if (null != bendInstance)
                {
                    bendOption.LengthToBend = GetDoubleValue(bendInstance.Value);
                }
                bendInstance = stateContainer["AUTOFIT_BEND_LENGTH_AFTER"];
                if (null != bendInstance)
                {
                    bendOption.LengthAfterBend = GetDoubleValue(bendInstance.Value);
                }
                optionInstance = stateContainer["AUTOFIT_BEND_WELD"];
                if (null != optionInstance)
                {
                    bendOption.PlaceWeld = GetBooleanValue(optionInstance.Value);
                }
                currentOptions = bendOption;
            }

            return currentOptions;
        }

        /// <summary>
        /// Parses with the invariant culture to match how BendCorneringOption writes, so "1.5"
        /// gives 1.5 in any current culture. Only FormatException is caught and turned into 0.0.
        /// Other exceptions propagate, such as ArgumentNullException for a null string.
        /// </summary>
        private double GetDoubleValue(string valueStr)
        {
            double value = 0.0;

            try
            {
                value = double.Parse(valueStr, CultureInfo.InvariantCulture);
            }
            catch (System.FormatException)
            {

            }

            return value;
        }

        /// <summary>
        /// Parses with the current culture and returns 0 for text that isn't an integer;
        /// OverflowException for out-of-range text is not caught.
        /// </summary>
        private int GetIntegerValue(string valueStr)
        {
            int value = 0;

            try
            {
                value = int.Parse(valueStr);
            }
            catch (System.FormatException)
            {

            }

            return value;
        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any letter case, with surrounding spaces. Other
        /// text, such as "1", yields false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool GetBooleanValue(string valueStr)
        {
            bool value = false;

            try
            {
                value = bool.Parse(valueStr);
            }
            catch (System.FormatException)
            {

            }

            return value;
        }
    }
}
