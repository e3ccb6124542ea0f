using System.Security;

//http://msdn.microsoft.com/library/en-us/fileio/fs/getdrivetype.asp
namespace Zaldaren.Runtime.InteropServices
{
	public enum DriveType : int
	{
		Unknown = 0, // The drive type cannot be determined.
		InvalidRootPath = 1, // The root path is invalid; for example, there is no volume mounted at the specified path.
		Removable = 2, // The drive has removable media; for example, a floppy drive, thumb drive, or flash card reader.
		Fixed = 3, // The drive has fixed media; for example, a hard disk drive or flash drive.
		Remote = 4, // The drive is a remote (network) drive.
		CDRom = 5, // The drive is a CD-ROM drive.
		RAMDisk = 6 // The drive is a RAM disk.
	}
}
