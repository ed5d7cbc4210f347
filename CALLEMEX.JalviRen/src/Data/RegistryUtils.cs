/*
 * Turns the application's autostart for all users on and off by adding or deleting a value named
 * JalviRen under the local-machine Run key, and reports whether that value exists.
 */
using System;
using Microsoft.Win32;

using System.Reflection;

using System.Data.SqlClient;



namespace CALLEMEX.JalviRen.Data
{
public class RegistryUtils {
    
    //STARTUP_KEY is the registry key for the Local Machine type programs (i.e. windows autorun programs for all users).
    const string STARTUP_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"; // the key

	public const string startupAppKeyName = "JalviRen";

	/// <summary>
	/// The assembly path is placed in quotes so a path containing spaces stays one token, followed
	/// by the " - atboottime" argument.
	/// </summary>
	const string startupAppKeyFormat = "\"{0}\" - atboottime"; //What will be written to the registry
	public static bool isAppStartupKeyExists() {
		return (LMRegKeyExists(STARTUP_KEY, startupAppKeyName));
	}

    // Check if 'Run' registry key exists
    private static bool LMRegKeyExists(string key, string name) {
		RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key);
		bool ret = regKey.GetValue(name) != null;
		regKey.Close();

		return ret;
	}

    // Delete 'Run' registry key
    private static void LMRegKeyRemove(string key, string name) {
		RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key);

		// The key is first opened read-only and reopened writable only when the value is present,
		// so removing an absent value does nothing.
		if (regKey.GetValue(name) != null) {
			regKey = Registry.LocalMachine.OpenSubKey(key, true);
			regKey.DeleteValue(name);
		}
		regKey.Close();
	}

    // Add app to 'Run' registry key
	private static void LMRegKeyAdd(string key, string name, string value) {
		RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key, true);
		regKey.SetValue(name, value);
		regKey.Close();		
	}

    // Enable/Disable the app's 'Run' registry key
    public static void setAppStartupKey(bool enable) {
		if (enable == false) {
			LMRegKeyRemove(STARTUP_KEY, startupAppKeyName);
			return;
		}
				
		// Location is the full path of the executing assembly's file; a path P is written as "P" -
		// atboottime.
		string appPath = String.Format(startupAppKeyFormat, Assembly.GetExecutingAssembly().Location);
		
		LMRegKeyAdd(STARTUP_KEY, startupAppKeyName, appPath);
	
	}

}
}
