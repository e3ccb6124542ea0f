/*
 * Combo box that can reload its items on demand and can be disposed.
 */
using System;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IUpdatableComboBox : IComboBox, IDisposable
    {
        void UpdateItems();
    }
}
