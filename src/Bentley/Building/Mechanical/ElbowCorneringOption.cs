/*
 * Holds the settings for turning a corner with a stock elbow, and SetOverrides writes them into
 * the tool state container under the AUTOFIT_* keys that CorneringOptionsHelper reads. The radius
 * is kept as an index and stored as the name FittingManager gives for that index. The helper maps
 * the name back to an index when it takes a snapshot.
 */
using System.Runtime.InteropServices;

using Bentley.ApplicationFramework.Interfaces;

namespace Bentley.Building.Mechanical
{
    public class ElbowCorneringOption:ICorneringOption
    {
        private int _radiusType;
        private StockElbowEnum _stockElbow;
        private bool _placeTrimmed;

        /// <summary>
        /// Defaults are radius index 0, a 90-degree elbow and no trimming; the helper keeps these
        /// for any elbow value it cannot find or recognise.
        /// </summary>
        public ElbowCorneringOption()
        {
            _radiusType = 0;
            _stockElbow = StockElbowEnum.STOCKELBOW_90;
            _placeTrimmed = false;
        }

        public int RadiusType
        {
            get { return _radiusType; }
            set { _radiusType = value; }
        }

        public StockElbowEnum StockElbow
        {
            get { return _stockElbow; }
            set { _stockElbow = value; }
        }

        public bool PlaceTrimmed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _placeTrimmed; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { _placeTrimmed = value; }
        }

        #region ICorneringOption Members

        public virtual CorneringTypeEnum CorneringType
        {
            get
            {
                return CorneringTypeEnum.CORNERINGTYPE_Elbow;
            }
        }

        public virtual void SetOverrides()
        {
            Api.BMECApi instance = Api.BMECApi.Instance;
            IToolStateInstanceContainer stateContainer = instance.ToolStateInstanceContainer;

            //set fitting option override
            IToolStateInstance fittingOptionInstance = stateContainer["AUTOFIT_CORNER_OPTION"];
            if (null != fittingOptionInstance)
            {
                fittingOptionInstance.Value = "0";  //elbow
            }

            //set radius type override
            IToolStateInstance radiusTypeInstance = stateContainer["AUTOFIT_ELBOW_RADIUS"];
            if (null != radiusTypeInstance)
            {
                // Stores the radius type's name rather than the index, so the value read back
                // depends on GetElbowRadiusTypeIndex finding that name again.
                radiusTypeInstance.Value = instance.FittingManager.GetElbowRadiusTypeAtIndex(_radiusType);
            }

            //set stock elbow option
            IToolStateInstance stockElbowInstance = stateContainer["AUTOFIT_ELBOW_ANGLE"];
            if (null != stockElbowInstance)
            {
                // The switch has no default case, so any other enum value leaves the angle entry
                // as it was.
                switch (_stockElbow)
                {
                    case StockElbowEnum.STOCKELBOW_90:
                        stockElbowInstance.Value = "90";
                        break;
                    case StockElbowEnum.STOCKELBOW_45:
                        stockElbowInstance.Value = "45";
                        break;
                }
            }

            //set place trim option
            IToolStateInstance trimElbowInstance = stateContainer["AUTOFIT_ELBOW_PLACE_TRIM"];
            if (null != trimElbowInstance)
            {
                // Written as "True" or "False" so that bool.Parse in the helper can read it back.
                trimElbowInstance.Value = _placeTrimmed.ToString();
            }
        }

        #endregion
    }
}
