/*
 * Enumerations choosing which wheels drive a car and its speed unit.
 */
namespace MISANOR.OneClickCarCreator
{
    public enum CarDriveType
    {
        FrontWheelDrive,
        RearWheelDrive,
        FourWheelDrive
    }

    public enum SpeedType
    {
        MPH,
        KPH
    }
}
