/*
 * Sensor categories, each pinned to an explicit integer value from 0 to 9.
 */
namespace CALLEMEX.JalviRen.Data
{
    internal enum SensorTypeCategoryEnum : int
    {
        Blank = 0,
        Moisture= 1,
        Temperature= 2,
        Humidity = 3,
        Pressure = 4,
        Power = 5,
        Other = 6,
        CO2 = 7,
        Custom = 8,
        Incline = 9
    }
}
