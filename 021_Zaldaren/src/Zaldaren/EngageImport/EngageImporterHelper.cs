/*
 * Runs inside the dedicated domain and drives an automation object registered under a ProgID
 * through late-bound reflection calls. It resolves the type, creates an instance and reads its
 * version. The major version then picks the route: a compatibility check above 4, a full generate
 * or an automated edit for newer versions, and a launch of the component's executable for older
 * edits. Exception text goes back through errorDetails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Policy;

namespace Zaldaren.EngageImport
{
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public sealed class EngageImporterHelper : InfiniteLifetimeMarshalByRefObject
	{
		/// <summary>
		/// Cached type resolved from the ProgID; it stays null when nothing is registered there, so
		/// the lookup is retried on each call.
		/// </summary>
		Type engageType = null;
		/// <summary>
		/// Third Generate argument above major version 2; a handle of 1234 formats to &lt;Generate
		/// full='true' handle='1234' /&gt;.
		/// </summary>
		private const string FULL_GENERATE = "<Generate full='true' handle='{0}' />";

		public EngageImporterHelper() { }

		private void SetEngageType()
		{
			if (engageType == null)
			{
				engageType = Type.GetTypeFromProgID("Zaldaren.Engage");
			}
		}

		public void GetEngagePath(out string path)
		{
			SetEngageType();
			path = String.Empty;
			if (engageType != null)
			{
				path = Assembly.GetAssembly(engageType).Location;
			}
		}

		private void GetEngageTypeAndObjectAndPath(out Type type, out object obj, out string path)
		{
			GetEngagePath(out path);
			type = engageType;
			obj = null;
			if (type != null)
			{
				Assembly asm = Assembly.GetAssembly(type);
				path = asm.Location;
				// Creates the object in the current domain by full type name; path is set twice,
				// both times to the same assembly location.
				obj = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(asm.Location, type.FullName);
			}
		}

		//==========================================================================================================================================================
		public EngageImportResult AutomateAndGenerate(
			string interactionFile, 
			ref string outputPath,
			int product,
			int versionmajor, 
			int versionminor, 
			IntPtr handle,
			out string propertiesXml,
			out string errorDetails, 
			out int engageMajorVersion, 
			out int engageMinorVersion)
		{
			errorDetails = String.Empty;
			propertiesXml = String.Empty;
			engageMajorVersion = 0;
			engageMinorVersion = 0;

			try
			{
				Type type;
				object obj;
				string path;
				GetEngageTypeAndObjectAndPath(out type, out obj, out path);

				// A null type or object is reported as NotInstalled, and so are exceptions while
				// locating the object; failures after creation give Failure.
				if (type != null && obj != null)
				{
					try
					{
						// get the version of Engage installed
						int prod = 0;
						int major = 0;
						int minor = 0;
						int build = 0;
						int revision = 0;
						GetInstalledEngageVersion(obj, out prod, out major, out minor, out build, out revision);

						engageMajorVersion = major;
						engageMinorVersion = minor;

						bool isCompatible = true;

						// Versions above 4 must confirm compatibility and keep outputPath as
						// given; older ones get engage.html appended, e.g. C:\out becomes
						// C:\out\engage.html.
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

						if (!(bool)type.InvokeMember("IsValid", BindingFlags.InvokeMethod, null, obj, new object[] { interactionFile }))
						{ 
							return EngageImportResult.InvalidProject; 
						}

						bool returnval;
						object[] methodargs;

						// stuff added to support version 3 interactivities which don't come with launch in Storyline knowledge
						// run new functionality for versions greater than Engage 2, and old stuff otherwise
						if (major > 2)
						{
							methodargs = new object[] { interactionFile, outputPath, String.Format(FULL_GENERATE, handle) };
							returnval = (bool)type.InvokeMember("Generate", BindingFlags.InvokeMethod, null, obj, methodargs);
                            outputPath = System.IO.Path.Combine(outputPath, "interaction.html");
						}
						else
						{
							methodargs = new object[] { interactionFile, outputPath, String.Empty };
							returnval = (bool)type.InvokeMember("Generate", BindingFlags.InvokeMethod, null, obj, methodargs);
						}
						// InvokeMember copies by-ref results back into methodargs, so this reads
						// what Generate left in its third parameter, or the string passed in if
						// that parameter is not by-ref.
						propertiesXml = methodargs[2] as string;

						if (!returnval)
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
						IDisposable disp = obj as IDisposable;
						if (disp != null)
							disp.Dispose();
					}
				}
				else
				{
					return EngageImportResult.NotInstalled;
				}
			}
			catch (Exception ex)
			{
				errorDetails = ex.ToString();
				return EngageImportResult.NotInstalled;
			}
			return EngageImportResult.Success;
			
		}

		//==========================================================================================================================================================
		public EngageEditResult BeginEdit(
			string interactionFile,
			int product,
			int versionmajor,
			int versionminor,
			IntPtr hWnd,
			int id,
			string stateXml,
			out int engageVersionMajor,
			out int engageVersionMinor)
		{
			engageVersionMajor = 0;
			engageVersionMinor = 0;

			try
			{
				Type type;
				object obj;
				string path;
				GetEngageTypeAndObjectAndPath(out type, out obj, out path);

				if (type != null && obj != null)
				{
					// get the version of Engage installed
					int prod = 0;
					int major = 0;
					int minor = 0;
					int build = 0;
					int revision = 0;

					GetInstalledEngageVersion(obj, out prod, out major, out minor, out build, out revision);
					engageVersionMajor = major;
					engageVersionMinor = minor;

					// Versions above 4 (after a compatibility check) and version 3 edit through
					// automation; every other version starts the executable at path as a separate
					// process.
					if (IsFutureEngageVersion(major))
					{
						if (!IsFutureEngageBackwardsCompatibleWithCurrentStoryline(product, versionmajor, versionminor, type, obj))
						{ 
							return EngageEditResult.NotCompatible;
						}

						EditEngageProjectViaAutomation(interactionFile, hWnd, id, type, obj);
					}
					else if (engageVersionMajor == 3)
					{
						SetProductName(3, type, obj);
						EditEngageProjectViaAutomation(interactionFile, hWnd, id, type, obj);
					}
					else
					{
						string productNameTitle = String.Empty;
						string productNameEdition = String.Empty;
						string productNameShort = String.Empty;
						string arguments = String.Empty;

						// Version 4 passes the state XML Base64-encoded after /a:; older versions
						// pass separate switches, e.g. file a.intr, handle 100, product 2, id 7
						// gives "a.intr" /a:100 /p:2 /i:7 /p_nt:"" /p_ne: /p_ns: because the three
						// product-name strings stay empty.
						if (VersionUsesStateString(major))
						{
							arguments = "\"" + interactionFile + "\" /a:" + Zaldaren.Text.Base64.Encode(stateXml);
						}
						else
						{
							arguments = "\"" + interactionFile + "\" /a:" + hWnd.ToString() + " /p:" + product.ToString() + " /i:" + id.ToString()
								+ " /p_nt:\"" + productNameTitle + "\" /p_ne:" + productNameEdition + " /p_ns:" + productNameShort;
						}

						System.Diagnostics.Process.Start(path, arguments);
					}
				}
				else
				{
					return EngageEditResult.NotInstalled;
				}
			}
			catch (Exception)
			{
				return EngageEditResult.NotInstalled;
			}
			return EngageEditResult.Success;
		}

		private static void EditEngageProjectViaAutomation(string interactionFile, IntPtr hWnd, int id, Type type, object o)
		{
			string xml = String.Empty;

			// ToInt32 throws OverflowException in a 64-bit process when the handle does not fit,
			// and BeginEdit's catch then reports NotInstalled.
			type.InvokeMember("EditProject", BindingFlags.InvokeMethod, null, o,
				new object[] { hWnd.ToInt32(), id, interactionFile, xml });
		}

		private static void GetInstalledEngageVersion(object obj, out int prod, out int major, out int minor, out int build, out int revision)
		{
			Type type = obj.GetType();

			prod = 0;
			major = 0;
			minor = 0;
			build = 0;
			revision = 0;

			// Zeros are boxed into the array because InvokeMember writes by-ref outputs back into
			// it; any slot that is not an int throws on unboxing.
			object[] args = new object[] { prod, major, minor, build, revision };
			type.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, obj, args);

			prod = (int)args[0];
			major = (int)args[1];
			minor = (int)args[2];
			build = (int)args[3];
			revision = (int)args[4];
		}

		public static bool IsFutureEngageVersion(int engageMajorVersion)
		{
			// Major 5 and above count as future versions that need a compatibility check.
			return engageMajorVersion > 4;
		}

		private static bool VersionUsesStateString(int engageMajorVersion)
		{
			return engageMajorVersion > 3;
		}

		private static bool IsFutureEngageBackwardsCompatibleWithCurrentStoryline(int product, int versionmajor, int versionminor, Type type, object o)
		{
			// The last two version arguments are always zero, and a non-bool answer throws on the
			// cast.
			return (bool)type.InvokeMember("IsCompatible", BindingFlags.InvokeMethod, null, o, new object[] { 
					product, 
					versionmajor, 
					versionminor, 
					0, 
					0 
				});
		}

		private static void SetProductName(int product, Type type, object o)
		{
			// Calls the same IsCompatible member with the product number and zero versions and
			// discards the result, so its only effect is what that call changes inside the object.
			type.InvokeMember("IsCompatible", BindingFlags.InvokeMethod, null, o, new object[] { 
					product, 
					0, 
					0, 
					0, 
					0 
				});
		}
	}
}
