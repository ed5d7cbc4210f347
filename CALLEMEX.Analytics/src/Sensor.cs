/*
 * Holds one sensor's configuration read-only. The internal constructor stores all fifteen values
 * once, and each property returns its field unchanged. ToString labels the sensor by input and
 * type name rather than by its ID or Name.
 */
using System;

namespace CALLEMEX.Analytics
{
    public class Sensor
    {
        //Encapsulated Data
        private int sensorID;
        private string name;
        private byte input;
        private int sensorTypeID;
        private string sensorTypeName;
        private byte jalvirenSensorTypeID;
        private int woodSpeciesID;
        private string comments;
        /// <summary>
        /// Nullable, unlike the other IDs, so a sensor can carry no value here; the
        /// TempCompSensorID getter returns that null as is.
        /// </summary>
        private int? tempCompSensorID;
        private long offset;
        /// <summary>
        /// Custom1 to Custom3 are stored and returned exactly as given; nothing in this class reads
        /// or interprets them.
        /// </summary>
        private double custom1;
        private double custom2;
        private double custom3;
        private DateTime created;
        private DateTime modified;

        /// <summary>
        /// No argument is checked. Because input and jalvirenSensorTypeID are bytes, callers can
        /// only pass values from 0 to 255 for them.
        /// </summary>
        internal Sensor(int sensorID, string name, byte input, int sensorTypeID, string sensorTypeName,
                byte jalvirenSensorTypeID, int woodSpeciesID, string comments, int? tempCompSensorID, long offset,
                double custom1, double custom2, double custom3, DateTime created, DateTime modified)
        {
            this.sensorID = sensorID;
            this.name = name;
            this.input = input;
            this.sensorTypeID = sensorTypeID;
            this.sensorTypeName = sensorTypeName;
            this.jalvirenSensorTypeID = jalvirenSensorTypeID;
            this.woodSpeciesID = woodSpeciesID;
            this.comments = comments;
            this.tempCompSensorID = tempCompSensorID;
            this.offset = offset;
            this.custom1 = custom1;
            this.custom2 = custom2;
            this.custom3 = custom3;
            this.created = created;
            this.modified = modified;
        }


        public int SensorID { get { return sensorID; } }

        public string Name { get { return name; } }

        public byte Input { get { return input; } }

        public int SensorTypeID { get { return sensorTypeID; } }

        public string SensorTypeName { get { return sensorTypeName; } }

        /// <summary>
        /// Getter name differs from the field jalvirenSensorTypeID; both hold the same byte.
        /// </summary>
        public byte JalviRenSensorType { get { return jalvirenSensorTypeID; } }

        public int WoodSpeciesID { get { return woodSpeciesID; } }

        public string Comments { get { return comments; } }

        public int? TempCompSensorID { get { return tempCompSensorID; } }

        public long Offset { get { return offset; } }

        public double Custom1 { get { return custom1; } }

        public double Custom2 { get { return custom2; } }

        public double Custom3 { get { return custom3; } }

        public DateTime Created { get { return created; } }

        public DateTime Modified { get { return modified; } }

        public override string ToString()
        {
            // Input 2 with type name "Probe" gives "[2] Probe"; the field is read directly, which
            // returns the same value as the SensorTypeName getter.
            return string.Format("[{0}] {1}", this.Input, this.sensorTypeName);
        }
    }
}
