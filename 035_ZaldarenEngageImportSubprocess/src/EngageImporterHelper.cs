/*
 * Runs inside the import app domain and drives Engage through late-bound calls. It finds the type
 * registered under the "Zaldaren.Engage" ProgID and creates an instance from that type's assembly.
 * It then reads the installed version, and for majors above 4 it asks whether the requested
 * product version is compatible. Next it validates the interaction file, calls Generate, and
 * reports the outcome, the adjusted output path and the properties XML back through out and ref
 * parameters.
 */
using System;
using System.IO;
using System.Reflection;

namespace Zaldaren.EngageImport.Subprocess;

public sealed class EngageImporterHelper : MarshalByRefObject
{
	/// <summary>
	/// Filled with the host handle and passed as the third Generate argument only when the Engage
	/// major version is above 2.
	/// </summary>
	private const string FULL_GENERATE = "<Generate full='true' handle='{0}' />";

	/// <summary>
	/// Looked up once per helper instance and reused by later calls.
	/// </summary>
	private Type engageType;

	public void GetEngagePath(out string path)
	{
		SetEngageType();
		path = string.Empty;
		if (engageType != null)
		{
			path = Assembly.GetAssembly(engageType).Location;
		}
	}

	public EngageImportResult AutomateAndGenerate(string interactionFile, ref string outputPath, int product, int versionmajor, int versionminor, IntPtr handle, out string propertiesXml, out string errorDetails, out int engageMajorVersion, out int engageMinorVersion)
	{
		errorDetails = string.Empty;
		propertiesXml = string.Empty;
		engageMajorVersion = 0;
		engageMinorVersion = 0;
		try
		{
			GetEngageTypeAndObjectAndPath(out var type, out var obj, out var _);
			if (type != null && obj != null)
			{
				try
				{
					int prod = 0;
					int build = 0;
					int revision = 0;
					// GetVersion writes five integers back through the argument array; only major
					// and minor are reported.
					GetInstalledEngageVersion(obj, out prod, out var major, out var minor, out build, out revision);
					engageMajorVersion = major;
					engageMinorVersion = minor;
					bool isCompatible = true;
					// For majors 5 and up the compatibility check decides whether to go on; for
					// smaller majors the output path gets "engage.html" appended instead.
					if (IsFutureEngageVersion(major))
					{
						isCompatible = IsFutureEngageBackwardsCompatibleWithCurrentStoryline(product, versionmajor, versionminor, type, obj);
					}
					else
					{
						outputPath = System.IO.Path.Combine(outputPath, "engage.html");
					}
					if (!isCompatible)
					{
						return EngageImportResult.NotCompatible;
					}
					if (!(bool)type.InvokeMember("IsValid", BindingFlags.InvokeMethod, null, obj, new object[1] { interactionFile }))
					{
						return EngageImportResult.InvalidProject;
					}
					bool generated;
					object[] args;
					if (major > 2)
					{
						args = new object[3]
						{
							interactionFile,
							outputPath,
							string.Format(FULL_GENERATE, handle)
						};
						generated = (bool)type.InvokeMember("Generate", BindingFlags.InvokeMethod, null, obj, args);
						// For example, with major 5 and outputPath "out", Generate gets "out" and
						// the reported path becomes "out\interaction.html".
						outputPath = System.IO.Path.Combine(outputPath, "interaction.html");
					}
					else
					{
						args = new object[3]
						{
							interactionFile,
							outputPath,
							string.Empty
						};
						generated = (bool)type.InvokeMember("Generate", BindingFlags.InvokeMethod, null, obj, args);
					}
					// Read after the call because InvokeMember copies values written by reference
					// back into the array, so this picks up whatever Generate left in the third
					// slot.
					propertiesXml = args[2] as string;
					if (!generated)
					{
						return EngageImportResult.Failure;
					}
				}
				catch (Exception ex)
				{
					errorDetails = ex.ToString();
					return EngageImportResult.Failure;
				}
				finally
				{
					// Runs on every exit from the inner try, including the early returns.
					if (obj is IDisposable disposable)
					{
						disposable.Dispose();
					}
				}
				return EngageImportResult.Success;
			}
			// No registered type, or no instance created, is reported as NotInstalled, as is any
			// exception thrown before the inner try.
			return EngageImportResult.NotInstalled;
		}
		catch (Exception ex)
		{
			errorDetails = ex.ToString();
			return EngageImportResult.NotInstalled;
		}
	}

	[System.Security.SecurityCritical]
	public override object InitializeLifetimeService()
	{
		// A null lease keeps the proxy from expiring between cross-domain calls while the domain
		// is alive.
		return null;
	}

	private void SetEngageType()
	{
		if (engageType == null)
		{
			engageType = Type.GetTypeFromProgID("Zaldaren.Engage");
		}
	}

	private void GetEngageTypeAndObjectAndPath(out Type type, out object obj, out string path)
	{
		GetEngagePath(out path);
		type = engageType;
		obj = null;
		if (type != null)
		{
			Assembly assembly = Assembly.GetAssembly(type);
			path = assembly.Location;
			obj = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(assembly.Location, type.FullName);
		}
	}

	public static bool IsFutureEngageVersion(int engageMajorVersion)
	{
		// Majors 5 and above count as future versions.
		return engageMajorVersion > 4;
	}

	private static void GetInstalledEngageVersion(object obj, out int prod, out int major, out int minor, out int build, out int revision)
	{
		Type type = obj.GetType();
		prod = 0;
		major = 0;
		minor = 0;
		build = 0;
		revision = 0;
		object[] array = new object[5] { prod, major, minor, build, revision };
		type.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, obj, array);
		prod = (int)array[0];
		major = (int)array[1];
		minor = (int)array[2];
		build = (int)array[3];
		revision = (int)array[4];
	}

	private static bool IsFutureEngageBackwardsCompatibleWithCurrentStoryline(int product, int versionmajor, int versionminor, Type type, object o)
	{
		// Passes the product and its major and minor version, followed by two zeros.
		return (bool)type.InvokeMember("IsCompatible", BindingFlags.InvokeMethod, null, o, new object[5] { product, versionmajor, versionminor, 0, 0 });
	}
}
