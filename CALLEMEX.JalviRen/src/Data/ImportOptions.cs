/*
 * Bit flags for import choices that combine with |; for example, Groups | DoNotOverwrite gives 5.
 */
using System;

namespace CALLEMEX.JalviRen.Data
{
    [Flags]
    internal enum ImportSchemaOptions : int
    {
        Default = 0,
        Groups = 1,
        TempearatureCorrelations = 2,
        DoNotOverwrite = 4
    }

    [Flags]
    internal enum JobImportOptions : int
    {
        None = 0,
        NodesSensors = 1,
        SensorGroups = 2,
        SensorAlarms = 4,
        SensorAlarmTargets = 8
    }
}
