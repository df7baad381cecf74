/*
 * Holds the settings for turning a corner with a bend, and SetOverrides writes them into the
 * shared tool state container under AUTOFIT_* keys. Values are stored as text in the forms
 * CorneringOptionsHelper reads back when it snapshots bend settings. The corner option is written
 * as "1", the four numbers in the invariant culture, and the weld flag as "True" or "False". Only
 * entries the container already holds are written; an absent key is skipped without notice.
 */
using System.Globalization;
using System.Runtime.InteropServices;

using Bentley.ApplicationFramework.Interfaces;

namespace Bentley.Building.Mechanical
{
    public class BendCorneringOption:ICorneringOption
    {
        private double _radiusFactor;
        private double _radius;
        private double _lengthToBend;
        private double _lengthAfterBend;
        private bool _placeWeld;

        /// <summary>
        /// All settings start at zero with no weld. These are also the values the helper leaves in
        /// place for any bend key missing from the tool state.
        /// </summary>
        public BendCorneringOption()
        {
            _radiusFactor = 0.0;
            _radius = 0.0;
            _lengthToBend = 0.0;
            _lengthAfterBend = 0.0;
            _placeWeld = false;
        }

        public double RadiusFactor
        {
            get{return _radiusFactor;}
            set{_radiusFactor = value;}
        }

        public double Radius
        {
            get{return _radius;}
            set{_radius = value;}
        }

        public double LengthToBend
        {
            get{return _lengthToBend;}
            set{_lengthToBend = value;}
        }

        public double LengthAfterBend
        {
            get { return _lengthAfterBend; }
            set { _lengthAfterBend = value; }
        }

        public bool PlaceWeld
        {
            // U1 marshals the flag as a single byte, 1 or 0, for callers across the native
            // boundary; the setter takes the same one-byte form.
            [return:MarshalAs (UnmanagedType.U1)]
            get{return _placeWeld;}
            [param: MarshalAs(UnmanagedType.U1)]
            set{_placeWeld = value;}
        }

        #region ICorneringOption Members

        public virtual CorneringTypeEnum CorneringType
        {
            get
            {
                return CorneringTypeEnum.CORNERINGTYPE_Bend;
            }
        }

        /// <summary>
        /// Each key is looked up and written on its own, so a container lacking some entries still
        /// gets the rest. Nothing is read back or checked after writing.
        /// </summary>
        public virtual void SetOverrides() 
        {
            IToolStateInstanceContainer stateContainer = Api.BMECApi.Instance.ToolStateInstanceContainer;

            //set fitting option override
            IToolStateInstance fittingOptionInstance = stateContainer["AUTOFIT_CORNER_OPTION"];
            if (null != fittingOptionInstance)
            {
                // The helper treats "1" as a bend and "0" as an elbow; for any other value it
                // snapshots nothing.
                fittingOptionInstance.Value = "1"; //bend
            }

            //set radius override
            IToolStateInstance radiusInstance = stateContainer["AUTOFIT_BEND_RADIUS"];
            if (null != radiusInstance)
            {
                // Written in the invariant culture, which the helper parses with.
                radiusInstance.Value = _radius.ToString (CultureInfo.InvariantCulture);
            }

            //set radius factor override
            IToolStateInstance radiusFactorInstance = stateContainer["AUTOFIT_BEND_RADIUS_FACTOR"];
            if (null != radiusFactorInstance)
            {
                // Uses the same invariant form as the radius, so a factor of 0.75 is stored as
                // "0.75" whatever the current culture is.
                radiusFactorInstance.Value = _radiusFactor.ToString(CultureInfo.InvariantCulture);
            }

            //set length to bend override
            IToolStateInstance lengthToBendInstance = stateContainer["AUTOFIT_BEND_LENGTH_TO"];
            if (null != lengthToBendInstance)
            {
                lengthToBendInstance.Value = _lengthToBend.ToString(CultureInfo.InvariantCulture);
            }

            //set length after bend override
            IToolStateInstance lengthAfterBendInstance = stateContainer["AUTOFIT_BEND_LENGTH_AFTER"];
            if (null != lengthAfterBendInstance)
            {
                lengthAfterBendInstance.Value = _lengthAfterBend.ToString(CultureInfo.InvariantCulture);
            }

            //set place weld option override
            IToolStateInstance placeWeldInstance = stateContainer["AUTOFIT_BEND_WELD"];
            if (null != placeWeldInstance)
            {
                // bool.ToString gives "True" or "False", which bool.Parse in the helper accepts;
                // for example, true is stored as "True" and read back as true.
                placeWeldInstance.Value = _placeWeld.ToString();
            }
        }

        #endregion
    }
}
