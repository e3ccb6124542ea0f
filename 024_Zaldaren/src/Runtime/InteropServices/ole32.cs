using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	internal static class ole32
	{
		/// <summary>
		/// The running instance registered for the ProgID, else a new one (started is then true);
		/// null when neither can be had.
		/// </summary>
		public static object GetOleObject(string progId, out bool started)
		{
			started = false;
			var active = oleaut32.GetActiveObject(progId);
			if (active != null)
			{
				return active;
			}

			var type = Type.GetTypeFromProgID(progId);
			if (type == null)
			{
				return null;
			}

			try
			{
				var created = Activator.CreateInstance(type);
				started = created != null;
				return created;
			}
			catch (COMException)
			{
				return null;
			}
		}
	}
}
