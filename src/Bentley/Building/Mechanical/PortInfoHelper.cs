/*
 * Holds a port's name, class name and end shape, all fixed at construction, and ValidFlexiblePort
 * tests them against one fixed combination.
 */
using System.Runtime.InteropServices;

using Bentley.DgnPlatform;
using Bentley.Building.Mechanical.Components;

namespace Bentley.Building.Mechanical
{
    internal class PortInfoHelper
    {
        private string _name;
        private string _className;
        private BMdEndShape _shape;

        public PortInfoHelper(string name, string className, BMdEndShape shape)
        {
            _name = name;
            _className = className;
            _shape = shape;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValidFlexiblePort()
        {
            // True only for a round end shape whose class name equals "ROUND_GAS_PORT" exactly.
            // The comparison is case-sensitive, and a null class name gives false.
            return BMdEndShape.BMDENDSHAPE_Round == _shape && "ROUND_GAS_PORT" == _className;
        }

        public BMdEndShape Shape
        {
            get { return _shape; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string ClassName
        {
            get { return _className; }
        }
    }
}
