using System.Globalization;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// Shown while the newer version is removed before this one installs.
    /// </summary>
    internal sealed class DowngradeViewModel : IViewModelBase
    {
        private readonly IModel model;

        public DowngradeViewModel(IModel model) => this.model = model;

        public string Description => string.Format(CultureInfo.CurrentCulture, Properties.Resources.UninstallingPreviousVersion, model.ApplicationName);
    }
}
