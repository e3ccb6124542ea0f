/*
 * Static logger that appends text to a numbered file in a log folder under the user's application
 * data. Every Write and WriteLine overload ends in Write(string). That method holds a shared lock,
 * picks the file name on its first call, and then opens, appends to and closes the file for each
 * message. Category overloads prefix "category: ". Conditional logging checks a registry value
 * once and caches the result. The Assert and Fail methods are compiled into callers only when they
 * define DEBUG.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace Zaldaren.Diagnostics
{
	public sealed class Log
	{
		/// <summary>
		/// Private constructor so the class is never instantiated; every member is static.
		/// </summary>
		private Log()
		{
		}

		/// <summary>
		/// Serializes the choice of file name and each file write across threads, so messages from
		/// different threads never interleave inside one write.
		/// </summary>
		internal static readonly object lockobj = new object();
		
		[Conditional("DEBUG")] 
		public static void Assert(bool condition)
		{
			// A failed assertion writes the current call stack to the log instead of throwing.
			if (!(condition))
			{
				StackTrace t = new StackTrace();
				Log.WriteLine(t.ToString());
			}
		}

		[Conditional("DEBUG")] 
		public static void Assert(bool condition, string message)
			{
		}

		[Conditional("DEBUG")] 
		public static void Assert(bool condition, string message, string detailMessage)
			{
		}

		[Conditional("DEBUG")] 
		public static void Fail(string message)
			{
			WriteLine(message);
		}

		[Conditional("DEBUG")] 
		public static void Fail(string message, string detailMessage)
			{
			StringBuilder b = new StringBuilder();
			b.Append(message);
			if (detailMessage != null)
			{
				b.Append(" ");
				b.Append(detailMessage);
			}
			WriteLine(b.ToString());
		}


		public static void Write(object value)
		{
			Write(value, null);
		}

		public static void Write(string message)
		{
		  lock (lockobj)
		  {
			  
			  // The name is chosen only once per process and then reused, even after the date
			  // changes. The counter starts at 1 and formats as two digits, so if the _01 file for
			  // today exists the _02 name is tried next. The first name that does not exist wins.
			  if (logfilename.Length==0)
			  {
				  int i = 0;
				  do
				  {
					  i++;
					  logfilename = Path.Combine(LogFolder,String.Format("{0}_{1:yyyy.MM.dd}_{2:00}.log", "log", DateTime.Now, i));
				  }while(System.IO.File.Exists(logfilename));
			  }


			  // Opening in append mode creates the file if needed. Disposing after each message
			  // pushes the text to disk at the cost of reopening the file on every call.
			  using ( StreamWriter sw = new StreamWriter(logfilename, true))
			  {
				  sw.Write(FormatMessage(message));
			  }
		  }
		}

		public static void Write(object value, string category)
		{
			// A null value is logged as an empty string rather than throwing.
			Write((value == null ? "" : value.ToString()), category);
		}

		public static void Write(string message, string category)
		{
			if (category == null)
			{
				Write(message);
				return;
			}
			// A null category falls through to the plain overload with no prefix. A null message
			// with a category logs just "category: ".
			Write(category + ": " + ((message == null) ? string.Empty : message));
		}

		public static void WriteIf(bool condition, object value)
		{
			if (condition)
				Write(value);
		}

		public static void WriteIf(bool condition, string message)
		{
			if (condition)
		  Write(message);
		}

		public static void WriteIf(bool condition, object value, string category)
		{
			if (condition)
				Write(value, category);
		}

		public static void WriteIf(bool condition, string message, string category)
		{
			if (condition)
				Write(message, category);
		}

		public static void WriteLine(object value)
		{
			WriteLine((value == null ? "" : value.ToString()));
		}

		public static void WriteLine(string message)
		{
			// The newline is appended here, so a category line reads "category: message" followed
			// by Environment.NewLine.
			Write(message + Environment.NewLine);
		}

		public static void WriteLine(object value, string category)
		{
			WriteLine((value == null ? "" : value.ToString()), category);
		}

		public static void WriteLine(string message, string category)
		{
			if (category == null)
			{
				WriteLine(message);
				return;
			}
			WriteLine(category + ": " + ((message == null) ? string.Empty : message));
		}

		public static void WriteLineIf(bool condition, object value)
		{
			if (condition)
				WriteLine(value);
		}

		public static void WriteLineIf(bool condition, string message)
		{
			if (condition)
				WriteLine(message);
		}

		public static void WriteLineIf(bool condition, object value, string category)
		{
			if (condition)
				WriteLine(value, category);
		}

		public static void WriteLineIf(bool condition, string message, string category)
		{
			if (condition)
				WriteLine(message, category);
		}

		public static void WriteException(Exception e)
		{
			// Exceptions are logged only while Debug.LogExceptions is set; otherwise the call does
			// nothing.
			if (Debug.LogExceptions)
			{
				Log.WriteLine(e.ToString());
			}
		}

		private static string conditionalproduct = String.Empty;

		/// <summary>
		/// Must run before the first read of ShouldConditionalLog. That property caches its answer,
		/// and with an empty product name it returns false.
		/// </summary>
		public static void InitConditionalLogging() 
		{
			System.Reflection.Assembly asm = Zaldaren.Reflection.AssemblyEx.GetEntryAssembly();
			conditionalproduct = Path.GetFileNameWithoutExtension(asm.Location);
		}

		public static void WriteLineCond(string message)
		{
			if (Log.ShouldConditionalLog)
				Log.WriteLine(message);
		}


		private static bool shouldconditionallog = false;
		private static bool checkedshouldconditionallog = false;

		public static bool ShouldConditionalLog
		{
			get
			{
				// Evaluated once per process, so later registry edits or calls to
				// InitConditionalLogging have no effect. Logging turns on when the product's key
				// under HKCU\SOFTWARE\Zaldaren holds any non-empty "log" value.
				if (!checkedshouldconditionallog)
				{
					checkedshouldconditionallog = true;
					//figure out if we should log
					if (!string.IsNullOrEmpty(conditionalproduct))
					{
						using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Zaldaren\" + conditionalproduct + @"\"))
						if (key != null)
						{
							object val = key.GetValue("log");
							if (val != null)
							{
								if (!string.IsNullOrEmpty(val.ToString()))
								{
									shouldconditionallog = true;
								}
							}
						}
					}
				
				}
				return shouldconditionallog;
			}
		}

		public static string FormatMessage(object value)
		{
			return Zaldaren.Diagnostics.Debug.FormatMessage(value);
		}

		private static string logfilename = string.Empty;
		private static bool logfolderok = false;
		private static string logfolder = string.Empty;

		/// <summary>
		/// Gets the name of the log folder.
		/// </summary>
		public static string LogFolder
		{
			get
			{
				if ((logfolder==null) || (logfolder.Length==0))
				{
					// Null or empty falls back to AppData\Zaldaren\<entry assembly file
					// name>\Logs.
					System.Reflection.Assembly asm = Zaldaren.Reflection.AssemblyEx.GetEntryAssembly();
					string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					logfolder = Path.Combine(appdata, string.Format(@"Zaldaren\{0}\Logs",Path.GetFileNameWithoutExtension(asm.Location)));
				}
			
				// The directory is checked and created once per folder value, not on every write.
				if (!logfolderok)
				{
					//create the log file folder
					if (!System.IO.Directory.Exists(logfolder))
					{
						System.IO.Directory.CreateDirectory(logfolder);
					}
					logfolderok = true;
				}
		
				return logfolder;
			}
			set
			{
				// Resetting the flag makes the next read create the new folder. A file name chosen
				// earlier holds a full path, so writes keep going to the old folder.
				logfolder = value;
				logfolderok = false;
			}
		}
	}

}
