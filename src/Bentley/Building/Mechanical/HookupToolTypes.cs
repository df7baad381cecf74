namespace Bentley.Building.Mechanical
{
    /// <summary>
    /// The kind of connection the hookup tool places. The settings dialog maps its combo index
    /// plus one onto these values.
    /// </summary>
    public enum HookupTypeEnum
    {
        Rigid = 1,
        Flexible = 2
    }

    public delegate void InvertSettingChangedDelegate(object sender, bool inverted);
    public delegate void PortIndexChangedDelegate(object sender, int portIndex);
    public delegate void HookupTypeChangedDelegate(object sender, bool isFlexible);
    public delegate void UseFenceChangedDelegate(object sender, bool useFence);
    public delegate void FenceModeChangedDelegate(object sender, bool isOverlap);
}
