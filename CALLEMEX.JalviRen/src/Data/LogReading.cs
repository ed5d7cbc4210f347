/*
 * Autonomous reading for a given node ID, adding no members of its own.
 */
using CALLEMEX.IO;

namespace CALLEMEX.JalviRen.Data
{
    public class LogReading : AutonomousReadingMsg, ISMTReading
    {
        internal LogReading(uint nodeID)
            : base(nodeID)
        {
        }
    }
}
