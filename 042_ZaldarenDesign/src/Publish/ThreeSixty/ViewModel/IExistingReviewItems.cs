/*
 * Groups a radio button and an updatable combo box behind one disposable interface.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IExistingReviewItems : IDisposable
    {
        IRadioButton RadioButton { get; }
        IUpdatableComboBox ComboBox { get; }
    }
}
