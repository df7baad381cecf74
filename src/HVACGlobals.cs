using Bentley.Building.Mechanical;

/// <summary>
/// The hookup tool's settings, shared by the tool and its settings dialog.
/// </summary>
public static class HVACGlobals
{
    public static HookupTypeEnum HookupType = HookupTypeEnum.Rigid;
    public static bool HookupInverted;
    public static bool HookupToolUseFence;
    public static bool HookupToolFenceOverlap;
    /// <summary>
    /// The longest flexible connection, in units of resolution.
    /// </summary>
    public static double MaximumFlexLength;
    /// <summary>
    /// The hookup angle in degrees; 0 means unset.
    /// </summary>
    public static double HookupAngle;
}
