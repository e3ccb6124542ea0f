/*
 * Contract for changing an object's reference count and querying whether it is referenced, shared
 * or disposed.
 */
namespace Zaldaren.Text.Platform
{
	using System.Runtime.InteropServices;

	public interface IReferenceCounted
	{
		void AdjustReferenceCount(
			int delta);

		bool IsReferenced
		{
			// U1 marshals each bool as a single byte for unmanaged callers.
			[return: MarshalAs(UnmanagedType.U1)]get;
		}

		bool IsShared
		{
			[return: MarshalAs(UnmanagedType.U1)]get;
		}

		bool IsDisposed
		{
			[return: MarshalAs(UnmanagedType.U1)]get;
		}
	}
}
