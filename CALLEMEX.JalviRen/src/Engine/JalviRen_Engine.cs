/*
 * Turns raw sensor readings into engineering values, and adapts typed message handlers to an
 * untyped dispatch interface. Converter.Convert takes a SensorData point and its sensor. It picks
 * a compensation temperature from a linked temperature sensor, adds the sensor's offset, applies a
 * formula chosen by sensor type, and stores the result in Converted. Wood-moisture sensors branch
 * again on wood type, using helper curves and per-species coefficients from a process-wide
 * WoodTypes cache. The prepared commands and lookup tables are built on first access and never
 * refreshed. Dispatcher<T> casts each message to T before calling its MessageHandler<T>.
 */
using System;
using System.Net.Sockets;
using System.Timers;
using CALLEMEX.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.Analytics;
using CALLEMEX.JalviRen.DB;
using System.Management;

namespace CALLEMEX.JalviRen.Engine
{
    public static class Converter
    {
        private const double X_104JT = 0.0002277904328;
        private const double Y_104JT = -0.0023050027;
        private const double X_103AT = 0.000291120815138;
        private const double Y_103AT = -0.00266133705038;

        private const double IAQ_VOLT_CONVERSION = 1d;

        /// <summary>
        /// Used whenever no compensation reading is found, and also when the reading found is below
        /// MIN_TEMPERATURE.
        /// </summary>
        private const double DEFAULT_TEMPERATURE = 21d;

        // special wood types
        private const int WOOD_TYPE_GYPSUM = 26;
        private const int WOOD_TYPE_BORATE_NATIVE = 27;
        private const int WOOD_TYPE_BORATE_FORMOSAN = 28;
        private const int WOOD_TYPE_OSB_RESEARCH = 29;
        private const int WOOD_TYPE_OSB_DEFAULT = 30;
        /// <summary>
        /// Internal so that other code can test for the custom-coefficient wood type, whose a and b
        /// come from the sensor's Custom1 and Custom2 instead of the WoodTypes table.
        /// </summary>
        internal const int WOOD_TYPE_CUSTOM_A_B = 31;

        private const double MIN_TEMPERATURE = -60;
        private static volatile SqlCeCommand s_getTemp = null;
        private static SqlCeCommand GetTemp
        {
            get
            {
                if (s_getTemp == null)
                {                          
                    s_getTemp = Data.Database.NewCommand("SELECT Converted, Value FROM SensorData WHERE Sensor = @sensorId AND [Date] IN (SELECT MAX([Date]) FROM SensorData WHERE Sensor = @sensorId AND [Date] <= @maxDate)");
                    s_getTemp.Parameters.Add("@sensorId", SqlDbType.Int);
                    s_getTemp.Parameters.Add("@maxDate", SqlDbType.DateTime);
                    s_getTemp.Prepare();
                }
                return s_getTemp;
            }
        }

        private static volatile SqlCeCommand s_getTempInfo = null;
        private static SqlCeCommand GetTempInfo
        {
            get
            {
                if (s_getTempInfo == null)
                {
                    s_getTempInfo = Data.Database.NewCommand("SELECT SensorType, WoodTypeID FROM Sensor WHERE ID = @sensorID");
                    s_getTempInfo.Parameters.Add("@sensorID", SqlDbType.Int);
                    s_getTempInfo.Prepare();
                }
                return s_getTempInfo;
            }
        }

        private static HashSet<byte> s_tempCompSensorTypes = null;
        /// <summary>
        /// Set of sensor-type IDs whose AllowTempComp flag is set. It is loaded once per process,
        /// so later table changes are not seen.
        /// </summary>
        private static HashSet<byte> TempCompSensorTypes
        {
            get
            {
                if (s_tempCompSensorTypes == null)
                {
                    using (JalvirenDataContext context = Data.Database.CreateDataContext())
                    {
                        s_tempCompSensorTypes = new HashSet<byte>(context.SensorType.Where(st => st.AllowTempComp).Select(st => st.ID));
                    }
                }
                return s_tempCompSensorTypes;
            }
        }

        private static Dictionary<int, WoodTypes> s_woodTypes = null;
        /// <summary>
        /// Wood types keyed by ID, loaded once per process. ToDictionary throws if two rows share
        /// an ID.
        /// </summary>
        private static Dictionary<int, WoodTypes> WoodTypes
        {
            get
            {
                if (s_woodTypes == null)
                {
                    using (JalvirenDataContext context = Data.Database.CreateDataContext())
                    {
                        s_woodTypes = context.WoodTypes.ToDictionary<WoodTypes, int>(wt => wt.ID);
                    }
                }
                return s_woodTypes;
            }
        }   

        /// <summary>
        /// Always returns true and always overwrites dataPt.Converted. Callers depend on
        /// dataPt.SensorSensor and its SensorTypeSensorType being loaded.
        /// </summary>
        internal static bool Convert(SensorData dataPt)
        {
            double temp = DEFAULT_TEMPERATURE;
            DB.Sensor s = dataPt.SensorSensor;

            // Compensation needs both a type that allows it and a linked temperature sensor;
            // otherwise temp stays at 21.
            if (s.SensorTypeSensorType.AllowTempComp)
            {                   
                if (s.TempSensorID.HasValue)
                {
                    // Searches the linked sensor's loaded SensorData collection for the newest
                    // reading at or before this point's date; a reading taken later is never used.
                    SensorData tempPoint = s.TempSensor.SensorData.Where(sd => sd.Date <= dataPt.Date).OrderByDescending(sd => sd.Date).FirstOrDefault();
                    if (tempPoint != null)
                    {
                        temp = tempPoint.Converted;
                    }
                }
            }

            // The sensor's Offset is added before every formula below except case 28, which reads
            // dataPt.Value directly.
            double mappedValue = dataPt.Value + s.Offset;
            double converted = 0.0;

            // A compensation reading below -60, such as a thermistor that returned an implausible
            // value, falls back to 21.
            if (temp < MIN_TEMPERATURE)
            {
                temp = DEFAULT_TEMPERATURE;
            }

            switch (s.Type)
            {                        
                case SensorTypeEnum.ROOM_TEMPERATURE: // thermistor
                    converted = (1 / (X_104JT * Math.Log(mappedValue / 1000, Math.E) - Y_104JT)) - 273.15;
                    break;

                case SensorTypeEnum.MOISTURE: // wood
                    {
                        double x = 0.0;
                        // The gypsum and OSB helpers both receive this divided value, so
                        // GypsumMoistureCalc ends up dividing the raw reading by 1,000,000 in
                        // total.
                        x = mappedValue / 1000;
                        if (s.WoodTypeID == WOOD_TYPE_GYPSUM)
                        {
                            converted = GypsumMoistureCalc(x);
                        }
                        else if (s.WoodTypeID == WOOD_TYPE_OSB_RESEARCH)
                        {
                            converted = OSBMoistureCalc(x);
                        }
                        else
                        {
                            // default
                            double a = 1, b = 0;
                            if (s.WoodTypeID == WOOD_TYPE_CUSTOM_A_B)
                            {
                                a = s.Custom1;
                                b = s.Custom2;
                            }
                            else
                            {
                                WoodTypes wood;
                                // A species missing from the cached table keeps the default a and b.
                                if (WoodTypes.TryGetValue(s.WoodTypeID, out wood))
                                {
                                    a = System.Convert.ToDouble(wood.Value1);
                                    b = System.Convert.ToDouble(wood.Value2);
                                }
                            }
                            // temp is the only compensation input on this path. Example:
                            // mappedValue 500 gives x = 0.5, which is below 1, so
                            // WoodSpeciesMoistureCalc returns 45 whatever a and b are.
                            converted = WoodSpeciesMoistureCalc(x, a, b, temp);
                            switch (s.WoodTypeID)
                            {
                                case WOOD_TYPE_BORATE_NATIVE:
                                    converted = 0.844 * converted + 0.4539;
                                    break;
                                case WOOD_TYPE_BORATE_FORMOSAN:
                                    converted = 0.7258 * converted + 1.8328;
                                    break;
                                case WOOD_TYPE_OSB_DEFAULT: // OSB, somewhat empirical
                                    // Re-maps the species result through a power law. Example: 20
                                    // gives ln(0.2) = -1.6094, so y = -1.6967 and converted is
                                    // about 18.33.
                                    double y = 1.055 * Math.Log(converted / 100) + 0.001187;
                                    converted = 100 * Math.Exp(y);
                                    break;
                            }
                        }
                    }
                    break;

                case SensorTypeEnum.TEMPERATURE:
                    converted = mappedValue;
                    break;

                case SensorTypeEnum.CUSTOM: // custom
                    converted = s.Custom1 * mappedValue * mappedValue + s.Custom2 * mappedValue + s.Custom3;
                    break;

                case SensorTypeEnum.LUX:
                    converted = mappedValue / 1000.0 * 0.4;
                    break;

                case SensorTypeEnum.LIGHT:
                    converted = mappedValue / 1000.0 * 0.01;
                    break;

                case SensorTypeEnum.POWER:
                    converted = (mappedValue / 1000.0 * 0.02);
                    break;

                case SensorTypeEnum.HUMIDITY:
                    // Example: mappedValue 440000 gives (4.4 - 4) * 187.5 = 75.
                    converted = (mappedValue / 100000.0 - 4) * 187.5;
                    break;

                case SensorTypeEnum.TEMPERATURE_S:
                    // Example: mappedValue 800000 gives 6.25 * 4 - 40 = -15.
                    converted = 6.25 * (mappedValue / 100000.0 - 4) - 40;
                    break;

                case SensorTypeEnum.PPM_CO2:
                    converted = mappedValue;
                    break;

                case SensorTypeEnum.INPUT_VOLTAGE:
                    converted = (mappedValue / 100.0);
                    break;

                case SensorTypeEnum.IAQ_INDEX:
                    converted = ((mappedValue / 1000) - 2500) / IAQ_VOLT_CONVERSION;
                    break;

                case SensorTypeEnum.GAS_RESISTANCE_OHMS:
                    converted = mappedValue;
                    break;

                case SensorTypeEnum.VOC_METER:
                    // The cast to sbyte drops the fractional part before the value is stored back
                    // as a double.
                    converted = (sbyte) mappedValue;
                    break;

                case SensorTypeEnum.GP_2Y1080_VOC_0to2500:
                {
                    double volt = mappedValue * 0.001;
                    double volt2 = volt * volt;
                    double volt3 = volt2 * volt;

                    // This dust and VOC group of cases, together with the wood-species path, is
                    // where the compensation temperature is used; at temp 23 the divisor is
                    // exactly 1.
                    converted = ((-1.9206e-9 * volt3) + (1.4370e-5 * volt2) + (.003421 * volt) - 12.4000) / (1 + (temp - 23) * 0.0024);
                    break;
                }
                case SensorTypeEnum.GP_2Y1087_DUST_0to2500:
                {
                    double volt = mappedValue/1000;
                    converted = ((-6.4830e-7 * volt * volt) + (.042067 * volt) - 45.499000) / (1 - (temp - 23) * 0.0024);
                    break;
                }
                case SensorTypeEnum.GP_2Y1087_DUST_0to2500_MGM3:
                    converted = (mappedValue*3.584294e-05 - 25.80645)/(1.0546 - 0.00216*temp);				
                    break;

                case SensorTypeEnum.IAQ_STATUS:
                    converted = (mappedValue / 1000);
                    break;

                case SensorTypeEnum.WOOD_17:
                    // Example: mappedValue 8000 gives 5611784 impulses. Its square root is about
                    // 2368.9, so (5890 - 2368.9) * 0.016978 is about 59.8. A negative impulse
                    // count is reported as fully wet.
                    double borate_impulses = 85611784 - mappedValue * 10000;
                    if (borate_impulses < 0)
                    {
                        converted = 100.0; // wet
                    }
                    else
                    {
                        // The square root of the largest impulse count is about 9252, above 5890,
                        // so low readings go negative and are clamped to 0.
                        converted = Math.Max(0, (5890 - Math.Sqrt(borate_impulses)) * 0.01697792869269949);
                    }
                    break;

                case SensorTypeEnum.WOOD_18: // Gypsum
                    // Clamped to 3600..6200 so the result stays within 0..100. Example: 4900 gives
                    // 1300 / 2600 * 100 = 50.
                    double gypsumCapped = Math.Max(Math.Min(6200, mappedValue), 3600);
                    converted = 100 * ((gypsumCapped - 3600) / 2600);
                    break;

                case SensorTypeEnum.ACCELROMETER:
                    // Produces a binary flag. A reading of exactly 5000 counts as 0.
                    converted = mappedValue > 5000 ? 1 : 0;
                    break;

                case (SensorTypeEnum)17:
                    // Example: 3500000 gives 0.5 * 249.089 = 124.5445, which rounds to 124.5.
                    converted = Math.Round((mappedValue - 2500000.0)/2000000.0*249.089, 1);
                    break;

                case (SensorTypeEnum)18:
                    converted = mappedValue/1000;
                    break;


                case (SensorTypeEnum)19:
                    // Steinhart–Hart form: 1 / (A + B ln R + C ln³ R) in kelvin, then shifted to
                    // Celsius. Readings of zero or below make the log undefined.
                    converted = 0.00082661194 + (0.00020723493 * Math.Log(mappedValue)) + (9.2537363e-8 * Math.Pow(Math.Log(mappedValue), 3));
                    converted = 1/converted;
                    converted -= 273.15;
                    break;

                case (SensorTypeEnum)20: // "10K THERM 1",
                    converted = (1/(0.000854942 + 0.000257305*Math.Log(mappedValue) + 0.000000165368*Math.Log(mappedValue)*Math.Log(mappedValue)*Math.Log(mappedValue))) - 273.15;
                    break;

                case (SensorTypeEnum)21: // "IAQ PRESSURE",
                    converted = Math.Round((mappedValue - 2500000.0) * 124.55 / 2500000.0, 1);
                    break;

                case (SensorTypeEnum)22: // "COLOR CLASSIFIER",
                    // Capping at 1000 counts keeps this output at 100 or below.
                    mappedValue = Math.Min(mappedValue, 1000); // Color Channel less than or equal 1000 counts

                    converted = mappedValue/10;
                    break;

                case (SensorTypeEnum)23: // "PROXIMITY",
                    converted = (mappedValue/200);
                    break;

                case (SensorTypeEnum)24: // "ABSOLUTE HUMIDITY",
                    converted = mappedValue * 0.0125 + 60000;
                    break;

                case (SensorTypeEnum)25: // "ABSOLUTE PRESSURE",
                    converted = (mappedValue - 2500000.0) * 0.00103421355;
                    break;

                case (SensorTypeEnum)28: // "IAQ SO2",
                    {
                        // Works on the uncorrected raw value. For raw values 0..65535, 65535 - (v
                        // - 1) equals 65536 - v, which is the 16-bit negation of v read as a
                        // signed 16-bit number.
                        uint mappedUint = (uint)dataPt.Value;

                        mappedUint = 65535 - (mappedUint - 1);

                        const uint mask = 32767; // 2^15-1

                        long outputSignededSO2val = (mappedUint & mask);
                        // Any bit at or above bit 15 marks the value negative. Examples: v = 1
                        // gives 65535, which becomes -1, and v = 65535 gives 1.
                        bool msb = mappedUint >> 15 != 0;
                        if (msb) // negative
                        {
                            outputSignededSO2val -= 32768;
                        }

                        double signedSO2valWithCalConst = outputSignededSO2val;
                        signedSO2valWithCalConst /= 1024000.0;

                        // The signed value is at most 32768 in size, so the ratio stays within
                        // ±0.032 and Asin always gets an argument inside its domain.
                        double fourScreenAngleRad = Math.Asin(signedSO2valWithCalConst);

                        double fourScreenAngleDeg = 180.0 * fourScreenAngleRad / Math.PI;

                        fourScreenAngleDeg *= -38.796894;

                        converted = fourScreenAngleDeg;
                        break;
                    }

                // Shares numeric value 29 with the OSB research wood-type constant; here it acts
                // as a sensor-type value.
                case (SensorTypeEnum)WOOD_TYPE_OSB_RESEARCH: // OSB, empirical based on statistical analysis
                {
                    mappedValue /= 1000;

                    double[] coefficients = {9507251.6409, 
                                             -81110289.777, 
                                             287512516.23, 
                                             -541993982.75, 
                                             573073441.65, 
                                             -322241952.66,
                                             75285410.617};
                    double raw = mappedValue;
                    converted = coefficients[0];
                    // Builds the sum of coefficients[i] * x^i for i from 0 to 6. mappedValue holds
                    // x^i on entry to each step and is multiplied by raw to become x^(i+1).
                    for (int i = 1; i < coefficients.Length; ++i)
                    {
                        converted += coefficients[i] * mappedValue;
                        mappedValue *= raw;
                    }
                    break;
                }

                case (SensorTypeEnum)WOOD_TYPE_CUSTOM_A_B:
                    converted = mappedValue * 0.0006060606;
                    break;

                case (SensorTypeEnum)32: // "32_IAQ_CURRENT",
                    converted = mappedValue * 0.0015151515;
                    break;

                case (SensorTypeEnum)33: // "IAQ_CUSTOM_FUNCTION",				   
                    converted = (mappedValue * mappedValue * 247496) + (mappedValue * -0.865);
                    break;

                case (SensorTypeEnum)34: // "34 WOOD MOISTURE 1A",
                    converted = Math.Round((mappedValue * 0.00003212),2);
                    break;

                case (SensorTypeEnum)35: // "35 ABSOLUTE PRESSURE 102A",
                    // Example: 3000000 gives 500000 / 2000000 * 100 = 25.
                    converted = Math.Round(((mappedValue - 2500000.0) / 2000000.0 * 100.0),2);
                    break;

                case (SensorTypeEnum)36: // "36 WOOD TEMPERATURE 1A"
                    converted = mappedValue/4000;
                    break;

                // Unlisted sensor types pass the offset-corrected value through unchanged.
                default:
                    converted = mappedValue;
                    break;
            }

            dataPt.Converted = converted;
            return true;
        }
             
        /// <summary>
        /// a and b calibrate the species; the defaults 1 and 0 leave the temperature-corrected
        /// curve as it is. Raw values below 1 skip the logarithm and return a fixed 45.
        /// </summary>
        private static double WoodSpeciesMoistureCalc(double rawValue, double a, double b, double temp)
        {
            if (rawValue < 1d)
            {
                return 45;
            }
            return ((Math.Exp(4.095417 - 0.14006 * Math.Log(rawValue, Math.E))
                    + (0.567 - 0.026 * temp + 0.000051 * (temp * temp)))
                  / (0.881 * Math.Pow(1.0056, temp))
                   - b) / a;
        }

        private static double OSBMoistureCalc(double rawValue)
        {
            // Clamping to 1 keeps Log10 at 0 or above. At the clamp the result is 100 * 9.18884 /
            // 14.152, about 64.93.
            rawValue = Math.Max(rawValue, 1d); // prevents -inf percentages
            return 100.0 * (Math.Log10(rawValue) - 9.18884) / -14.152;
        }

        private static double GypsumMoistureCalc(double rawValue)
        {
            double capacitance = rawValue / 1000;
            // Two power laws meet at a capacitance of 1, giving 1.1979 just below it and 1.2209
            // from 1 up. Example: capacitance 0.25 gives 1.1979 * 0.25^-0.5804, about 2.68.
            if (capacitance < 1)
            {
                return 1.1979 * Math.Pow(capacitance, -0.5804);
            }
            else
            {
                return 1.2209 * Math.Pow(capacitance, -0.2333);
            }
        }
    }

    /// <summary>
    /// Lets a handler written for one message type T be stored and invoked through the non-generic
    /// IDispatcher.
    /// </summary>
    internal class Dispatcher<T> : IDispatcher
    {
        private MessageHandler<T> m_delegate;

        public Dispatcher(MessageHandler<T> theDelegate)
        {
            m_delegate = theDelegate;
        }

        public virtual void Invoke(CallemexIOStreamAdapter adapter, object msg)
        {
            // The cast throws InvalidCastException when msg is not a T, so each dispatcher must
            // only receive messages of its own type.
            m_delegate(adapter, (T)msg);
        }
    }
}
