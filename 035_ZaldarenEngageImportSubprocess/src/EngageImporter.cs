/*
 * Runs one Engage import in its own process: Main reads an "import" command, calls Import, writes
 * the outcome as JSON to a file and returns the result code. Import first uses a short-lived probe
 * app domain to find where the Engage assembly lives, then builds a second domain based in that
 * folder and runs this program in it with "/initializingappdomain", which returns at once. While
 * the helper in that domain does the work, the native process command line is overwritten with X
 * characters. It is put back afterwards, the domain is unloaded and garbage is collected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Zaldaren.EngageImport.Subprocess;

public enum EngageImportResult
{
	Success,
	NotInstalled,
	NotCompatible,
	InvalidProject,
	Failure
}

public static class EngageImporter
{
	public record ImportResultRecord(string EngageOutputPath, string PropertiesXml, string ErrorDetails, int EngageMajorVersion, int EngageMinorVersion);

	[DllImport("kernel32", EntryPoint = "GetCommandLineW")]
	private static extern IntPtr GetCommandLineW();

	[STAThread]
	public static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			return -1;
		}
		if (args[0] == "/initializingappdomain")
		{
			return 0;
		}
		if (args[0] == "import")
		{
			string engageOutputPath = args[2];
			// Argument layout: args[1] is the interaction file, args[2] the output path (the
			// import may rewrite it), args[3] to args[5] are product, major and minor numbers, and
			// args[6] is the JSON result file; a bad number makes int.Parse throw before any
			// import starts.
			EngageImportResult engageImportResult = Import(args[1], ref engageOutputPath, int.Parse(args[3]), int.Parse(args[4]), int.Parse(args[5]), IntPtr.Zero, out var propertiesXml, out var errorDetails, out var engageMajorVersion, out var engageMinorVersion);
			System.IO.File.WriteAllText(args[6], Newtonsoft.Json.JsonConvert.SerializeObject(new ImportResultRecord(engageOutputPath, propertiesXml, errorDetails, engageMajorVersion, engageMinorVersion)));
			// The exit code is the enum's ordinal, so Success gives 0 and Failure gives 4.
			return (int)engageImportResult;
		}
		return -1;
	}

	private static EngageImporterHelper GetImporterHelperInDomain(AppDomain domain)
	{
		string location = Assembly.GetExecutingAssembly().Location;
		// The helper derives from MarshalByRefObject, so this returns a proxy to an instance
		// living in the other domain; "as" gives null if the unwrapped object is some other type.
		return domain.CreateInstanceFromAndUnwrap(location, "Zaldaren.EngageImport.Subprocess.EngageImporterHelper") as EngageImporterHelper;
	}

	private static bool VoidCommandLine()
	{
		string[] commandLineArgs = Environment.GetCommandLineArgs();
		bool result = false;
		// The overwrite happens only when the process was started with arguments, and the return
		// value tells the caller whether a restore is needed.
		if (commandLineArgs.Length > 1)
		{
			IntPtr commandLineW = GetCommandLineW();
			char[] array = Environment.CommandLine.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = 'X';
			}
			string s = new string(array);
			byte[] bytes = Encoding.Unicode.GetBytes(s);
			// Writes as many UTF-16 characters as Environment.CommandLine holds straight into the
			// buffer from GetCommandLineW, so code in the process that reads the native command
			// line later sees only X characters.
			Marshal.Copy(bytes, 0, commandLineW, bytes.Length);
			result = true;
		}
		return result;
	}

	private static void RestoreCommandLine(string oldCommandLine)
	{
		IntPtr commandLineW = GetCommandLineW();
		byte[] bytes = Encoding.Unicode.GetBytes(oldCommandLine);
		// Copies the saved text back over the same buffer; no terminator is written, so this
		// relies on the saved text having the voided length.
		Marshal.Copy(bytes, 0, commandLineW, bytes.Length);
	}

	private static AppDomain CreateEngageAppDomain()
	{
		string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		string path = string.Empty;
		AppDomain appDomain = AppDomain.CreateDomain("FindEngage");
		// If the probe fails in any way, path stays empty and the import domain falls back to the
		// default application base.
		try
		{
			GetImporterHelperInDomain(appDomain).GetEngagePath(out path);
		}
		catch
		{
		}
		finally
		{
			// The probe domain is unloaded on every path, so the assemblies it loaded are not
			// kept.
			AppDomain.Unload(appDomain);
		}
		AppDomainSetup appDomainSetup = new AppDomainSetup
		{
			ConfigurationFile = Path.Combine(directoryName, "Engage.exe.config")
		};
		if (path != string.Empty)
		{
			// Basing the domain in the Engage folder lets that folder's dependencies resolve.
			appDomainSetup.ApplicationBase = Path.GetDirectoryName(path);
		}
		AppDomain appDomain2 = AppDomain.CreateDomain("EngageImport", null, appDomainSetup);
		// Removes ".vshost" so that under the Visual Studio hosting process the real executable is
		// run. The entry assembly is the program's file under Mono too, where the main module is the
		// runtime.
		appDomain2.ExecuteAssembly(Assembly.GetEntryAssembly().Location.Replace(".vshost", ""), new string[1] { "/initializingappdomain" });
		// The caller owns the returned domain and must unload it.
		return appDomain2;
	}

	private static EngageImportResult Import(string interactionFile, ref string engageOutputPath, int product, int versionMajor, int versionMinor, IntPtr handle, out string propertiesXml, out string errorDetails, out int engageMajorVersion, out int engageMinorVersion)
	{
		// Saved before any voiding so the original can be restored in the finally block.
		string commandLine = Environment.CommandLine;
		AppDomain appDomain = CreateEngageAppDomain();
		bool flag = VoidCommandLine();
		propertiesXml = string.Empty;
		errorDetails = string.Empty;
		engageMajorVersion = 0;
		engageMinorVersion = 0;
		try
		{
			return GetImporterHelperInDomain(appDomain).AutomateAndGenerate(interactionFile, ref engageOutputPath, product, versionMajor, versionMinor, handle, out propertiesXml, out errorDetails, out engageMajorVersion, out engageMinorVersion);
		}
		catch (Exception exception)
		{
			// Failures in creating the proxy or in the cross-domain call become Failure, with the
			// exception text as the details.
			errorDetails = exception.ToString();
			return EngageImportResult.Failure;
		}
		finally
		{
			AppDomain.Unload(appDomain);
			if (flag)
			{
				RestoreCommandLine(commandLine);
			}
			// Collecting after the unload and the restore releases objects left over from the
			// import, with a second collection after finalizers have run.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// With no registration for full collection notices it returns at once; Mono does not
			// implement it.
			try
			{
				GC.WaitForFullGCComplete();
			}
			catch (NotImplementedException)
			{
			}
			GC.Collect();
		}
		return EngageImportResult.Success;
	}
}
