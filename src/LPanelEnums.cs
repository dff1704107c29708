/*
 * Holds the enums used by the panel controls; CamTitleType and RecTitleType are passed to
 * SetupItem as ints to choose the title format.
 */
namespace ASM970.control.GUI.LPanel
{
    public enum CamTitleType
    {
        UnitLogical = 0,
        OnlyLogical = 1,
    }

    public enum MonDevice
    {
        ASM = 0,
        GXD = 1,
    }

    public enum RecTitleType
    {
        UnitLogical = 0,
        OnlyLogical = 1,
    }

    public enum openmode
    {
        MonCamOpen = 0,
        MonitorOpen = 1,
        CameraOpen = 2,
        AreaOpen = 3,
    }

    internal enum unitList
    {
        HOME_UNIT = 0,
        SATELLITE_UNIT = 1,
    }
}
