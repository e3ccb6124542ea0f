using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// Simple MAPI: hands a mail to the default mail program, which shows it for the user to send.
	/// </summary>
	internal static class mapi32
	{
		private const int MAPI_LOGON_UI = 0x00000001;
		private const int MAPI_DIALOG = 0x00000008;
		private const int MAPI_TO = 1;
		private const int SUCCESS_SUCCESS = 0;
		private const int MAPI_USER_ABORT = 1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private sealed class MapiMessage
		{
			public int ulReserved;
			public string lpszSubject;
			public string lpszNoteText;
			public string lpszMessageType;
			public string lpszDateReceived;
			public string lpszConversationID;
			public int flFlags;
			public IntPtr lpOriginator;
			public int nRecipCount;
			public IntPtr lpRecips;
			public int nFileCount;
			public IntPtr lpFiles;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiRecipDesc
		{
			public int ulReserved;
			public int ulRecipClass;
			public string lpszName;
			public string lpszAddress;
			public int ulEIDSize;
			public IntPtr lpEntryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiFileDesc
		{
			public int ulReserved;
			public int flFlags;
			public int nPosition;
			public string lpszPathName;
			public string lpszFileName;
			public IntPtr lpFileType;
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

		/// <summary>
		/// False with the reason in <paramref name="errorMessage"/> when the mail program refuses
		/// the mail or is not there; the user closing the mail unsent counts as sent.
		/// </summary>
		public static bool SendMail(string recipient, string clientName, string subject, string body, string[] attachments, out string errorMessage)
		{
			errorMessage = string.Empty;
			var message = new MapiMessage { lpszSubject = subject, lpszNoteText = body };
			try
			{
				if (!string.IsNullOrEmpty(recipient))
				{
					message.nRecipCount = 1;
					message.lpRecips = ToArray(new[] { new MapiRecipDesc { ulRecipClass = MAPI_TO, lpszName = recipient, lpszAddress = "SMTP:" + recipient } });
				}

				message.nFileCount = attachments.Length;
				message.lpFiles = ToArray(Array.ConvertAll(attachments, file => new MapiFileDesc { nPosition = -1, lpszPathName = file, lpszFileName = Path.GetFileName(file) }));

				int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
				if (result == SUCCESS_SUCCESS || result == MAPI_USER_ABORT)
					return true;

				errorMessage = $"{clientName} could not send the mail (MAPI error {result}).";
				return false;
			}
			catch (Exception exception) when (exception is DllNotFoundException || exception is EntryPointNotFoundException)
			{
				errorMessage = $"{clientName} could not send the mail: {exception.Message}";
				return false;
			}
			finally
			{
				Free<MapiRecipDesc>(message.lpRecips, message.nRecipCount);
				Free<MapiFileDesc>(message.lpFiles, message.nFileCount);
			}
		}

		private static IntPtr ToArray<T>(T[] items) where T : struct
		{
			if (items.Length == 0)
				return IntPtr.Zero;

			int size = Marshal.SizeOf(typeof(T));
			IntPtr array = Marshal.AllocHGlobal(size * items.Length);
			for (int i = 0; i < items.Length; i++)
				Marshal.StructureToPtr(items[i], array + i * size, false);
			return array;
		}

		private static void Free<T>(IntPtr array, int count) where T : struct
		{
			if (array == IntPtr.Zero)
				return;

			int size = Marshal.SizeOf(typeof(T));
			for (int i = 0; i < count; i++)
				Marshal.DestroyStructure(array + i * size, typeof(T));
			Marshal.FreeHGlobal(array);
		}
	}
}
