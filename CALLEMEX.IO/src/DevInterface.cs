/// <summary>
/// Holds a device path and an interface path given at construction; neither can be changed
/// afterwards.
/// </summary>
public class DevInterface
{
	private string devPath;
	private string interfacePath;

	public DevInterface(string devPath, string interfacePath)
	{
		this.devPath = devPath;
		this.interfacePath = interfacePath;
	}

	public string DevicePath
	{
		get { return this.devPath; }
	}

	public string InterfacePath
	{
		get { return this.interfacePath; }
	}
}
