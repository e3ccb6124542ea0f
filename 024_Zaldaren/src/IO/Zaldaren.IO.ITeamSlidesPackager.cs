namespace Zaldaren.IO
{
	using Zaldaren.Model;
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	/// <summary>
	/// An object which can package the documents/presentations in an <see cref="IProject"/>
	/// into a .teamslides file for sharing with TeamSlides Web.
	/// </summary>
	public interface ITeamSlidesPackager
	{
		/// <summary>
		/// Saves the current project file and packages it all up into
		/// a temporary .teamslides file.
		/// </summary>
		/// <param name="saveProgress">Progess while saving.</param>
		/// <param name="packageProgress">Progress while packaging the saved file.</param>
		/// <param name="cancellationToken">A means of cancelling the packaging operation.</param>
		/// <returns>The path to where the package (zip file) containing the .teamslides file resides.</returns>
		Task<string> PackageEntireProjectAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken);

		/// <summary>
		/// Saves the current project file and packages just the selected scene's document into
		/// a temporary .teamslides file.
		/// </summary>
		/// <param name="saveProgress">Progress while saving.</param>
		/// <param name="packageProgress">Progress while packaging the saved file.</param>
		/// <param name="cancellationToken">A means of cancelling the packaging operation.</param>
		/// <returns>The path to where the package (zip file) containing the .teamslides file resides.</returns>
		Task<string> PackageSelectedSceneAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken);

		/// <summary>
		/// Saves the current project file and packages just the selected slides' document into
		/// a temporary .teamslides file.
		/// </summary>
		/// <param name="saveProgress">Progress while saving.</param>
		/// <param name="packageProgress">Progress while packaging the saved file.</param>
		/// <param name="cancellationToken">A means of cancelling the packaging operation.</param>
		/// <returns>The path to where the package (zip file) containing the .teamslides file resides.</returns>
		Task<string> PackageSelectedSlidesAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken);

		/// <summary>
		/// Saves the current project file and packages the entire project, but for use
		/// as a backup for dropping into TeamSlides' file management system.
		/// </summary>
		/// <param name="saveProgress">Progress while saving.</param>
		/// <param name="packageProgress">Progress while packing the saved file.</param>
		/// <param name="cancellationToken">A means of cancelling the packaging operation</param>
		/// <returns>The path to where the package (zip file) containing the backup .teamslides file resides.</returns>
		Task<string> PackageTeamSlidesBackupAsync(IProgress<double> saveProgress, IProgress<double> packageProgress, CancellationToken cancellationToken);
	}
}
