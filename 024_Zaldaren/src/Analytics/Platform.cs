/*
 * Reports the machine's manufacturer and model for analytics. Both values are read on a background
 * task, so construction returns at once, and both properties read "Initializing" until that task
 * assigns them.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using Zaldaren.Utility;
using JetBrains.Annotations;
using Microsoft.Win32;
using Serilog;

namespace Zaldaren.Analytics;

internal sealed class Platform : IPlatform
{
	[UsedImplicitly]
	public Platform()
	{
		// WMI is tried first with a 30-second timeout, and any exception there, including an empty
		// result or a null field, falls back to the BIOS registry key. Missing registry values
		// become "Unknown", and "Unknown (error)" is used only if the registry read also throws.
		Task.Run(() =>
		{
			try
			{
				using ManagementObjectSearcher ms = new(new ObjectQuery("SELECT * FROM Win32_ComputerSystem"));
				ms.Options.Timeout = TimeSpan.FromSeconds(30);
				using ManagementObjectCollection collection = ms.Get();
				using ManagementObject first = collection.OfType<ManagementObject>().First();
				Manufacturer = first["Manufacturer"].ToString();
				this.Model = first["Model"].ToString();
			}
			catch (Exception)
			{
				try
				{
					using var key = Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\BIOS");
					Manufacturer = key?.GetValue("SystemManufacturer")?.ToString() ??
												 "Unknown";
					this.Model = key?.GetValue("SystemProductName")?.ToString() ?? "Unknown";
				}
				catch (Exception)
				{
					Manufacturer = "Unknown (error)";
					this.Model = "Unknown (error)";
				}
			}
		}).Forget();
	}

	public string Manufacturer { get; private set; } = "Initializing";
	public string Model { get; private set; } = "Initializing";
}
