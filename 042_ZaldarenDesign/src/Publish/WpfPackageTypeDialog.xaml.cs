/*
 * WPF dialog asking whether to publish multiple packages or a single one. The view model holds the
 * two captions in that order and the selected index. The index starts at -1, so nothing is
 * selected and CanPublish stays false until a choice is made. IsSinglePackage is true only for
 * index 1, the second caption.
 */
using Zaldaren.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Design.Publish
{
    public partial class WpfPackageTypeDialog
    {
        public bool IsSinglePackage => viewModel.IsSinglePackage;
        readonly WpfPackageTypeViewModel viewModel;

        /// <summary>
        /// Components are built under a wait cursor, and the view model becomes the data context
        /// for binding.
        /// </summary>
        public WpfPackageTypeDialog(string multiplePackagesString, string singlePackageString)
        {
            using (new WaitCursor())
            {
                InitializeComponent();
                viewModel = new WpfPackageTypeViewModel(multiplePackagesString, singlePackageString);
                DataContext = viewModel;
            }
        }
    }

    sealed class WpfPackageTypeViewModel : NotifyPropertyChangedSource
    {
        public IList<string> PackageTypes { get; }

        public int PackageTypeIndex
        {
            get => packageTypeIndex;

            set
            {
                if (packageTypeIndex != value)
                {
                    packageTypeIndex = value;
                    // Changing the selection raises a change notification for CanPublish so
                    // bindings on it refresh.
                    NotifyPropertyChanged(nameof(CanPublish));
                }
            }
        }
        int packageTypeIndex = -1;

        public bool IsSinglePackage => PackageTypeIndex == 1;

        public bool CanPublish => PackageTypeIndex > -1;

        public WpfPackageTypeViewModel(string multiplePackagesString, string singlePackageString)
        {
            PackageTypes = new List<string>(2) {multiplePackagesString, singlePackageString};
        }
    }
}
