namespace Bentley.Building.Mechanical
{
    public enum CorneringTypeEnum
    {
        CORNERINGTYPE_Elbow,
        CORNERINGTYPE_Bend
    }

    /// <summary>
    /// A way of turning a corner during automatic fitting, written into the tool state by
    /// SetOverrides.
    /// </summary>
    public interface ICorneringOption
    {
        CorneringTypeEnum CorneringType { get; }
        void SetOverrides();
    }
}
