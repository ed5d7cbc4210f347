/*
 * Byte codes naming each machine-monitoring sensor, plus Random at 255.
 */
namespace CALLEMEX.IO.Gateway {
    internal enum VirtualSensor : byte
	{ 
		Power = 0,
		DBSize = 1,
		DiskFree = 2,
		MemFree = 3,
        CPUUsage = 4,
		Random = 255
	}
}
