using System.IO;
using Zaldaren.Doubles.IO;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

/// <summary>
/// The directory an installer is copied into before it is checked and started, so the checked file
/// is not the one the caller can still change.
/// </summary>
internal sealed class ProtectedDirectory : IProtectedDirectory
{
   private readonly IDirectoryInfo directoryInfo;

   public ProtectedDirectory(IDirectoryInfo directoryInfo)
   {
      this.directoryInfo = directoryInfo;
   }

   /// <summary>
   /// Copies the file under its own name into the directory, replacing an earlier copy, and
   /// returns the copy's path.
   /// </summary>
   public string CopyFile(string filePath)
   {
      string copyPath = Path.Combine(directoryInfo.FullName, Path.GetFileName(filePath));
      File.Copy(filePath, copyPath, true);
      return copyPath;
   }

   /// <summary>
   /// Starts an empty directory: whatever an earlier install left there is removed.
   /// </summary>
   public void CreateNew()
   {
      if (Directory.Exists(directoryInfo.FullName))
      {
         Directory.Delete(directoryInfo.FullName, true);
      }

      Directory.CreateDirectory(directoryInfo.FullName);
   }
}
