/*
 * Contract for an object holding sensors: it lists their IDs, raises events with the IDs added or
 * removed, and supplies a header control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Data
{
    interface ISensorContainer
    {
        IEnumerable<int> GetSensorIDs();
        event Action<IEnumerable<int>> SensorsAdded;
        event Action<IEnumerable<int>> SensorsRemoved;
        event EventHandler ReplaceHeaderControl;
        bool ShowNode { get; }
        Control GetHeaderControl();
    }
}
