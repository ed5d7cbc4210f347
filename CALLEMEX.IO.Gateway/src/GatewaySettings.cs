/*
 * These classes mirror the gateway settings XML for XmlSerializer: GatewaySettings is the root
 * element with PhyID and MachineMonitoring as child elements, and every monitor under
 * MachineMonitoring is an element whose Enabled and Interval values are attributes. A missing
 * element leaves its property null and a missing attribute leaves false or 0, so readers must
 * check MachineMonitoring and each monitor for null before use. Power carries only Enabled; the
 * other four monitors share the same two-attribute shape.
 */
using System.Xml.Serialization;

namespace CALLEMEX.IO.Gateway
{
	/// <summary>
	/// The gateway's virtual node, stored as the Gateway device's settings XML:
	/// &lt;GatewaySettings&gt;&lt;PhyID&gt;1&lt;/PhyID&gt;&lt;MachineMonitoring&gt;&lt;Power Enabled="true"/&gt;
	/// &lt;DBSize Enabled="true" Interval="3600000"/&gt;...&lt;/MachineMonitoring&gt;&lt;/GatewaySettings&gt;.
	/// Intervals are in milliseconds.
	/// </summary>
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public partial class GatewaySettings
	{
		/// <summary>
		/// Bound to the PhyID element; being a uint, a negative value or one above 4,294,967,295
		/// cannot be deserialized into it.
		/// </summary>
		private uint phyIDField;
		private GatewaySettingsMachineMonitoring machineMonitoringField;

		/// <summary>
		/// The node ID that the gateway's readings carry.
		/// </summary>
		public uint PhyID
		{
			get { return this.phyIDField; }
			set { this.phyIDField = value; }
		}

		/// <summary>
		/// Null when the element is absent, since nothing here supplies a default object.
		/// </summary>
		public GatewaySettingsMachineMonitoring MachineMonitoring
		{
			get { return this.machineMonitoringField; }
			set { this.machineMonitoringField = value; }
		}
	}

	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoring
	{
		private GatewaySettingsMachineMonitoringPower powerField;
		private GatewaySettingsMachineMonitoringDBSize dBSizeField;
		private GatewaySettingsMachineMonitoringDiskFree diskFreeField;
		private GatewaySettingsMachineMonitoringMemFree memFreeField;
		private GatewaySettingsMachineMonitoringCPUUsage cPUUsageField;

		/// <summary>
		/// With no element attribute overriding it, the property name gives the element name, so
		/// the XML must spell it Power exactly.
		/// </summary>
		public GatewaySettingsMachineMonitoringPower Power
		{
			get { return this.powerField; }
			set { this.powerField = value; }
		}

		public GatewaySettingsMachineMonitoringDBSize DBSize
		{
			get { return this.dBSizeField; }
			set { this.dBSizeField = value; }
		}

		public GatewaySettingsMachineMonitoringDiskFree DiskFree
		{
			get { return this.diskFreeField; }
			set { this.diskFreeField = value; }
		}

		public GatewaySettingsMachineMonitoringMemFree MemFree
		{
			get { return this.memFreeField; }
			set { this.memFreeField = value; }
		}

		public GatewaySettingsMachineMonitoringCPUUsage CPUUsage
		{
			get { return this.cPUUsageField; }
			set { this.cPUUsageField = value; }
		}
	}

	/// <summary>
	/// Mains or battery; reported when it changes, so it has no interval.
	/// </summary>
	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoringPower
	{
		/// <summary>
		/// Reads as false when the Enabled attribute is left out.
		/// </summary>
		private bool enabledField;

		[XmlAttribute]
		public bool Enabled
		{
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}
	}

	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoringDBSize
	{
		private bool enabledField;
		/// <summary>
		/// As an int the largest interval is 2,147,483,647 ms, about 24.8 days; zero and negative
		/// values are taken as they are, with no check in this class.
		/// </summary>
		private int intervalField;

		[XmlAttribute]
		public bool Enabled
		{
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}

		[XmlAttribute]
		public int Interval
		{
			get { return this.intervalField; }
			set { this.intervalField = value; }
		}
	}

	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoringDiskFree
	{
		private bool enabledField;
		private int intervalField;

		[XmlAttribute]
		public bool Enabled
		{
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}

		[XmlAttribute]
		public int Interval
		{
			get { return this.intervalField; }
			set { this.intervalField = value; }
		}
	}

	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoringMemFree
	{
		private bool enabledField;
		private int intervalField;

		[XmlAttribute]
		public bool Enabled
		{
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}

		[XmlAttribute]
		public int Interval
		{
			get { return this.intervalField; }
			set { this.intervalField = value; }
		}
	}

	[XmlType(AnonymousType = true)]
	public partial class GatewaySettingsMachineMonitoringCPUUsage
	{
		private bool enabledField;
		private int intervalField;

		[XmlAttribute]
		public bool Enabled
		{
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}

		/// <summary>
		/// Follows the same rules as the other intervals: an absent attribute reads as 0, and this
		/// class enforces no range.
		/// </summary>
		[XmlAttribute]
		public int Interval
		{
			get { return this.intervalField; }
			set { this.intervalField = value; }
		}
	}
}
