using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
  /// <summary>
  /// Defines server interface for fast communication with the client. Also implements generic client interface. 
  /// </summary>
  [ComImport, Guid("F6480B50-3A2E-42f4-B538-79E490553323"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IServer
  {
    /// <summary>
    /// Creates new project.
    /// </summary>
    /// <param name="hWnd">The parent window handle.</param>
    /// <param name="contextID">The context ID for which project is opened.</param>
    /// <param name="fileName">Name of the project file.</param>
    /// <param name="props">The serialized project properties.</param>
    /// <returns>True if project is created, otherwise false.</returns>
    [DispId((int)Methods.NewProject)]
    bool NewProject(int hWnd, int contextID, ref string fileName, ref string props);

    /// <summary>
    /// Opens the project for edit.
    /// </summary>
    /// <param name="hWnd">The parent window handle.</param>
    /// <param name="contextID">The context ID for which project is opened.</param>
    /// <param name="fileName">Name of the project file.</param>
    /// <param name="props">The serialized project properties.</param>
    /// <returns>True if project opened for edit successfully, otherwise false.</returns>
    [DispId((int)Methods.EditProject)]
    bool EditProject(int hWnd, int contextID, ref string fileName, ref string props);

    /// <summary>
    /// Determines the server component version.
    /// </summary>
    /// <param name="product">The product version.</param>
    /// <param name="major">The major version.</param>
    /// <param name="minor">The minor version.</param>
    /// <param name="revision">The revision version.</param>
    /// <param name="build">The build version.</param>
    /// <returns>True if the versions are compatible, otherwise false.</returns>
    [DispId((int)Methods.IsCompatible)]
    bool IsCompatible(int product, int major, int minor, int revision, int build);

    /// <summary>
    /// Determines wheter file contains project of the same product.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>true if file is opened project, otherwise false.</returns>
    [DispId((int)Methods.IsValid)]
    bool IsValid(string fileName);

    /// <summary>
    /// Generates output from the specified project file.
    /// </summary>
    /// <param name="fileName">Name of the file that contains project</param>
    /// <param name="outputFileName">The output file name.</param>
    /// <param name="props">The serialized project properties.</param>
    /// <returns>true if generation is successful, otherwise false</returns>
    [DispId((int)Methods.Generate)]
    bool Generate(ref string fileName, ref string outputFileName, ref string props);

    /// <summary>
    /// Retrieves the version of server module.
    /// </summary>
    /// <param name="product">The product version.</param>
    /// <param name="major">The major version.</param>
    /// <param name="minor">The minor version.</param>
    /// <param name="revision">The revision.</param>
    /// <param name="build">The build version.</param>
    [DispId((int)Methods.GetVersion)]
    void GetVersion(out int product, out int major, out int minor, out int revision, out int build);

    /// <summary>
    /// Cleanups this instance.
    /// </summary>
    [DispId((int)Methods.Cleanup)] // Do not change value
    void Cleanup();
  }
}
