using System;

namespace CALLEMEX.JalviRen.DB
{
	/// <summary>
	/// A sensor's type: the ID of its SensorType row, stored in a byte. It lives in CALLEMEX.IO.dll
	/// so that ICallemexSensorTypeProvider can return it. The upper-case names are the conversions
	/// the engine applies; the others name the same types as the detection and setup code knows
	/// them. Values 17 to 25, 28, 29 and 31 to 36 are types the engine converts by number.
	/// </summary>
	public enum SensorTypeEnum : byte
	{
		Unknown = 0,
		Unspecified = Unknown,

		/// <summary>
		/// A thermistor whose resistance is converted to degrees.
		/// </summary>
		ROOM_TEMPERATURE = 1,
		AmbientTemperature = ROOM_TEMPERATURE,

		/// <summary>
		/// Wood moisture from resistance, by wood type; Custom1 and Custom2 for the custom wood.
		/// </summary>
		MOISTURE = 2,
		Moisture = MOISTURE,
		WoodStation = MOISTURE,

		TEMPERATURE = 3,
		Temperature = TEMPERATURE,

		/// <summary>
		/// Custom1 * x² + Custom2 * x + Custom3.
		/// </summary>
		CUSTOM = 4,
		QuadraticEquation = CUSTOM,
		QuadraticPtRh = CUSTOM,
		Multi = CUSTOM,

		LUX = 5,
		LIGHT = 6,
		POWER = 7,

		HUMIDITY = 8,
		RelativeHumidity = HUMIDITY,
		InternalRelativeHumidity = HUMIDITY,

		TEMPERATURE_S = 9,
		PPM_CO2 = 10,

		INPUT_VOLTAGE = 11,
		Voltage = INPUT_VOLTAGE,
		Battery = INPUT_VOLTAGE,

		IAQ_INDEX = 12,
		GAS_RESISTANCE_OHMS = 13,
		VOC_METER = 14,
		GP_2Y1080_VOC_0to2500 = 15,
		GP_2Y1087_DUST_0to2500 = 16,
		GP_2Y1087_DUST_0to2500_MGM3 = 26,
		IAQ_STATUS = 27,
		WOOD_17 = 30,
		WOOD_18 = 37,
		ACCELROMETER = 38
	}
}
