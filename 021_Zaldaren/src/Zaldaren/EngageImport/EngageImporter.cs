/*
 * Runs the import and edit operations of an external automation component inside a dedicated
 * application domain, so its assemblies load and unload apart from the host. Each public entry
 * saves the process command line and builds the domain, after a throwaway domain has located the
 * component's install path. It then overwrites the native command-line buffer while the helper
 * runs. On every exit the domain is unloaded before the saved command line is written back, and
 * thrown exceptions come back as Failure.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using Zaldaren.Model;
using System.Security.Policy;
using Zaldaren.Configuration;

namespace Zaldaren.EngageImport
{
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public static class EngageImporter
	{
		/// <summary>
		/// Returns the address of the process's own native UTF-16 command-line buffer, which both
		/// methods below write into directly.
		/// </summary>
		[DllImport("kernel32")]
		static extern IntPtr GetCommandLineW();

		private static EngageImporterHelper GetImporterHelperInDomain(AppDomain domain)
		{
			string assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
			// Loads this assembly into the target domain and creates the helper there by full type
			// name; if the object is not a helper the as-cast yields null, and the later call then
			// throws inside the caller's try.
			object obj = domain.CreateInstanceFromAndUnwrap(assemblyPath, "Zaldaren.EngageImport.EngageImporterHelper");
			return (obj as EngageImporterHelper);
		}

		/// <summary>
		/// For whatever idiotic reason, Engage can't be bothered just looking at the Environment.CommandLine variable like any normal program.
		/// Instead, it grabs the command line directly from Win32 API GetCommandLine. Therefore when importing into Storyline, we have to 
		/// trick Engage into thinking the command line is different.
		///
		/// This function returns true if it voided the command line, so it must be restored with RestoreCommandLine
		/// </summary>
		private static bool VoidCommandLine()
		{
			string[] args = Environment.GetCommandLineArgs();
			bool bVoided = false;

			// The buffer is touched only when there are arguments beyond the program name;
			// otherwise false tells the caller to skip restoring.
			if (args.Length > 1)
			{
				IntPtr pointerToCommand = GetCommandLineW();
				char[] appName = Environment.CommandLine.ToCharArray();
				int index = -1;
				// Replaces every character with 'X' and keeps the length, e.g. a 12-character
				// command line becomes 12 X's written as 24 UTF-16 bytes.
				while (++index < appName.Length)
				{
					appName[index] = 'X';
				}
				string newAppName = new string(appName);
				byte[] originalAppNameBytes = System.Text.Encoding.Unicode.GetBytes(newAppName);
				System.Runtime.InteropServices.Marshal.Copy(originalAppNameBytes, 0, pointerToCommand, originalAppNameBytes.Length);

				bVoided = true;
			}

			return bVoided;
		}

		private static void RestoreCommandLine(string oldCommandLine)
		{
			IntPtr pointerToCommand = GetCommandLineW();
			byte[] originalAppNameBytes = System.Text.Encoding.Unicode.GetBytes(oldCommandLine);
			System.Runtime.InteropServices.Marshal.Copy(originalAppNameBytes, 0, pointerToCommand, originalAppNameBytes.Length);
		}

		private static AppDomain CreateEngageAppDomain()
		{
			String exeConfigPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
			String executingAssemblyPath = Path.GetDirectoryName(exeConfigPath);
			
			String engagePath = String.Empty;
			// A short-lived domain used only to ask the helper where the component's assembly
			// lives; any failure leaves engagePath empty, ApplicationBase then stays unset, and
			// the domain is unloaded either way.
			AppDomain appDomain = AppDomain.CreateDomain("FindEngage");
			
			try
			{
				InfiniteLifetimeMarshalByRefObject obj = (InfiniteLifetimeMarshalByRefObject)GetImporterHelperInDomain(appDomain);
				(obj as EngageImporterHelper).GetEngagePath(out engagePath);
			}
			catch (Exception)
			{ }
			finally
			{
				AppDomain.Unload(appDomain);
			}

			AppDomainSetup setup = new AppDomainSetup()
			{
				ConfigurationFile = Path.Combine(executingAssemblyPath, "Engage.exe.config")
			};

			if (engagePath != String.Empty)
				setup.ApplicationBase = Path.GetDirectoryName(engagePath);

			AppDomain engageAppDomain = AppDomain.CreateDomain("EngageImport", null, setup);
			AppDomainHelper.SetDomainEntryAssembly(engageAppDomain);
			
			return engageAppDomain;
		}

		public static EngageImportResult Import(
			string interactionfile, 
			ref string engageoutputpath,
			Product product,
			int versionmajor, 
			int versionminor, 
			IntPtr handle,
			out string propertiesXml,
			out string errorDetails,
			out int engageMajorVersion,
			out int engageMinorVersion)
		{
			// Captured before the buffer is voided, so the restore in finally writes back the real
			// command line.
			string oldCommandLine = Environment.CommandLine;

			AppDomain engageAppDomain = CreateEngageAppDomain();

			bool commandLineVoided = VoidCommandLine();

			propertiesXml = String.Empty;
			errorDetails = String.Empty;
			engageMajorVersion = 0;
			engageMinorVersion = 0;

			try
			{
				InfiniteLifetimeMarshalByRefObject obj = (InfiniteLifetimeMarshalByRefObject)GetImporterHelperInDomain(engageAppDomain);
				return (obj as EngageImporterHelper).AutomateAndGenerate(
						interactionfile,
						ref engageoutputpath,
						(int)product,
						versionmajor,
						versionminor,
						handle,
						out propertiesXml,
						out errorDetails,
						out engageMajorVersion,
						out engageMinorVersion);
			}
			catch (System.Exception exception)
			{
				errorDetails = exception.ToString();
				return EngageImportResult.Failure;
			}
			finally
			{
				// The domain is unloaded before the command line is restored, and then full
				// collections with a wait for pending finalizers run after every import, whether
				// it succeeded or failed.
				AppDomain.Unload(engageAppDomain);

				if (commandLineVoided)
					RestoreCommandLine(oldCommandLine);

				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.WaitForFullGCComplete();
				GC.Collect();
			}

			// Not reached when the helper throws, because the catch returns Failure.
			return EngageImportResult.Success;
		}

		public static EngageEditResult BeginEdit(
			string interactionfile,
			Product product,
			int versionmajor,
			int versionminor,
			IntPtr hWnd,
			int id,
			string stateXml,
			out int engageVersionMajor,
			out int engageVersionMinor)
		{
			string oldCommandLine = Environment.CommandLine;

			AppDomain engageAppDomain = CreateEngageAppDomain();

			bool commandLineVoided = VoidCommandLine();

			engageVersionMajor = 0;
			engageVersionMinor = 0;

			try
			{
				InfiniteLifetimeMarshalByRefObject obj = (InfiniteLifetimeMarshalByRefObject)GetImporterHelperInDomain(engageAppDomain);
				return (obj as EngageImporterHelper).BeginEdit(interactionfile,
						(int)product,
						versionmajor,
						versionminor,
						hWnd,
						id,
						stateXml,
						out engageVersionMajor,
						out engageVersionMinor);
			}
			catch (Exception)
			{
				// No exception text is reported here; any failure, including a null helper,
				// becomes Failure.
				return EngageEditResult.Failure;
			}
			finally
			{
				AppDomain.Unload(engageAppDomain);

				if (commandLineVoided)
					RestoreCommandLine(oldCommandLine);
			}
			// Not reached when the helper throws, because the catch returns Failure.
			return EngageEditResult.Success;
		}
	}
}
