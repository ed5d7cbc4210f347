namespace CALLEMEX.JalviRen.UI.Forms
{
	public partial class MainForm
	{
		/// <summary>
		/// How the sensors of the selected nodes or groups are shown: as rows of the sensor list or
		/// as gauges on the dashboard. AppSettings stores the choice as its number.
		/// </summary>
		internal enum SensorView
		{
			List,
			Dashboard
		}
	}
}
