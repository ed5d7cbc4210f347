/*
 * Callback signature carrying a sensor ID paired with a sensor group ID.
 */
namespace CALLEMEX.JalviRen.DB
{
    public delegate void SensorGroupRelEvent(int sensorID, int sensorGroupID);
}
