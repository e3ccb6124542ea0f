using System;
using System.Threading;
using System.Windows.Forms;
namespace ElbeLia.TeamSlides;

using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;

/// <summary>
/// Delegate factories used to create dynamic instances by composers.
/// </summary>
internal sealed class DelegateFactories
{
    /// <summary>
    /// Delegate factory to create an <see cref="IActuallySelectedComboBoxItem"/> instance.
    /// </summary>
    /// <param name="comboBox">The <see cref="IComboBox"/> instance.</param>
    /// <returns>An <see cref="IActuallySelectedComboBoxItem"/> instance.</returns>
    internal delegate IActuallySelectedComboBoxItem ActuallySelectedComboBoxItem(
        Zaldaren.Windows.Forms.ViewModel.IComboBox comboBox);

    /// <summary>
    /// Delegate factory to create a <see cref="IAddTeamSlidesViewModel"/> instance.
    /// </summary>
    /// <param name="teamSlidesManifest">An <see cref="ITeamSlidesManifest"/> instance.</param>
    /// <param name="templateSourceId">The current source template id.</param>
    /// <param name="defaultTemplateName">The default template name.</param>
    /// <param name="userId">The current user.</param>
    /// <returns>A <see cref="IAddTeamSlidesViewModel"/> instance.</returns>
    internal delegate IAddTeamSlidesViewModel AddTeamSlidesViewModel(
        ITeamSlidesManifest teamSlidesManifest,
        string? templateSourceId,
        string defaultTemplateName,
        string userId);

    /// <summary>
    /// Delegate factory to create a <see cref="ITeamSlidesPublishDialog"/> instance.
    /// </summary>
    /// <param name="progress">A <see cref="IProgress{T}"/> instance to report progress.</param>
    /// <param name="cancellationTokenSource">The <see cref="CancellationToken"/> source.</param>
    /// <typeparam name="T">The object type used to report progress.</typeparam>
    /// <returns>An <see cref="ITeamSlidesPublishDialog"/> instance.</returns>
    internal delegate ITeamSlidesPublishDialog ProgressDialog<out T>(
        IProgress<T> progress,
        CancellationTokenSource cancellationTokenSource);

    /// <summary>
    /// Delegate factory to create a <see cref="IPublishTeamSlidesOperation"/> instance.
    /// </summary>
    /// <param name="owner">The owner window of the application.</param>
    /// <param name="addTeamSlidesResult">The <see cref="IAddTeamSlidesResult"/> mode.</param>
    /// <param name="templateSourceId">The template source id.</param>
    /// <returns>A <see cref="IPublishTeamSlidesOperation"/> instance.</returns>
    internal delegate IPublishTeamSlidesOperation PublishTeamSlidesOperation(
        IWin32Window? owner,
        IAddTeamSlidesResult addTeamSlidesResult,
        string? templateSourceId);
}
