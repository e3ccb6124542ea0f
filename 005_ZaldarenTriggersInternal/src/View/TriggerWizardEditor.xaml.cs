/*
 * WPF code-behind for a user control with no state or logic of its own, whose constructor only
 * builds the visual tree declared in its markup.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zaldaren.Drawing;
using Autofac;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Control = System.Windows.Controls.Control;
using ImageEditor = Zaldaren.Drawing.ImageEditor;


namespace Zaldaren.Triggers.Internal.View
{
    /// <summary>
    /// Interaction logic for TriggerWizardEditor.xaml
    /// </summary>
    public partial class TriggerWizardEditor : UserControl
    {
        public TriggerWizardEditor()
        {
            // Loads the XAML-declared content, so elements named in markup stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
