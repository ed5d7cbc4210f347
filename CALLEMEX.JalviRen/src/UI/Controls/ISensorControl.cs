/*
 * Contract for controls that list sensors from an assigned container. Callers can select sensors
 * matching a predicate, read the selection back as a read-only collection, and set a raw-data flag
 * and an orderer.
 */
using System;
using System.Collections.ObjectModel;

using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Generic interface used to abstract away users of sensor controls.
    /// </summary>
    interface ISensorControl
    {
        event EventHandler SelectedSensorsChanged;

        ISensorContainer SensorContainer
        {
            get;
            set;
        }

        bool RawData
        {
            get;
            set;
        }

        void RefreshSensors();
        void SelectSensors(Predicate<Sensor> condition);
        ReadOnlyCollection<Sensor> SelectedSensors
        {
            get;
        }

        SensorOrderer Orderer
        {
            get;
            set;
        }
    }
}
