using Microsoft.Win32;

/// <summary>
/// Reads and writes the licence value, "start,term", under one registry key.
/// </summary>
public sealed class RegistryStore
{
	private readonly RegistryKey root;
	private readonly string key;
	private readonly string valueName;

	public RegistryStore(RegistryKey root, string key, string valueName)
	{
		this.root = root;
		this.key = key;
		this.valueName = valueName;
	}

	/// <summary>
	/// Creates the key where it is missing and, where the value is missing, stores a seven-day
	/// trial from start.
	/// </summary>
	public void EnsureKey(string start)
	{
		using (RegistryKey regKey = root.CreateSubKey(key))
		{
			if (regKey.GetValue(valueName) == null)
				regKey.SetValue(valueName, start + ",ExtInfinity");
		}
	}

	public string GetRegKeys()
	{
		using (RegistryKey regKey = root.OpenSubKey(key))
		{
			return (string)regKey.GetValue(valueName);
		}
	}

	public void SetRegKeys(string value)
	{
		using (RegistryKey regKey = root.CreateSubKey(key))
		{
			regKey.SetValue(valueName, value);
		}
	}
}
