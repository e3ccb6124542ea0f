/*
 * Shows a modal WPF dialog that lists auto-recovery copies of a project and returns how the user's
 * choice ended. ShowAutoRecoveryForm builds the dialog, binds it to an AutoRecoveryViewModel, and
 * hands that view model a callback. The callback records an OpenResult and closes the window, so
 * the value captured there becomes the method's return value once ShowDialog unblocks.
 * AutoRecoveryStyleResources computes the message text, font settings, theme brushes and images
 * for the dialog once, in its constructor.
 */
using System.IO;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System.Windows.Interop;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Properties;
using Window = System.Windows.Window;

namespace Zaldaren.Design.UI.AutoRecovery
{
    /// <summary>
    /// Interaction logic for AutoRecoveryForm.xaml
    /// </summary>
    public partial class AutoRecoveryForm : Window
    {
        public AutoRecoveryForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Blocks until the dialog closes. If the window is closed without the view model's
        /// callback running, the result stays OpenResult.Unknown.
        /// </summary>
        public static OpenResult ShowAutoRecoveryForm(System.Windows.Forms.IWin32Window parentWindow,
            string projectFilePath,
            FileInfo[] autoRecoveryPaths)
        {
            OpenResult result = OpenResult.Unknown;
            AutoRecoveryForm dialog = new AutoRecoveryForm();

            // The lambda captures the local result and the dialog, so the view model can set what
            // this method returns and end the modal loop.
            AutoRecoveryViewModel viewModel = new AutoRecoveryViewModel(projectFilePath, autoRecoveryPaths, (viewModelResult) =>
            {
                result = viewModelResult;
                dialog.Close();
            });

            dialog.DataContext = viewModel;

            // Makes the WinForms window the owner of this WPF window through its native handle. A
            // null parentWindow throws here, before the dialog is shown.
            new WindowInteropHelper(dialog).Owner = parentWindow.Handle;
            dialog.ShowDialog();
            return result;
        }
    }

    /// <summary>
    /// Every property is get-only and set once in the constructor, so no change notifications are
    /// raised after construction.
    /// </summary>
    internal sealed class AutoRecoveryStyleResources : NotifyPropertyChangedSource
    {
        public AutoRecoveryStyleResources()
        {
            // In design mode the literal "[PRODUCT]" is formatted into the recovery message.
            // Otherwise the entry assembly's simple name is used.
            RecoveryMessage = string.Format(Properties.Resources.ProjectRecoveryMessage, IDE.DesignMode ? "[PRODUCT]" : AssemblyEx.GetEntryAssembly().GetName().Name);
            FontFamily = MetroTheme.Fontname;

           HeaderFontSize = 16;
           LabelFontSize = 13;
           // This is the one brush that uses fixed RGB values rather than the Metro theme's color
           // table.
           BorderGrey = System.Windows.Media.Color.FromRgb(172, 172, 172).MakeFrozenBrush();
           CaptionText = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();

           CaptionGlyphHoverBackgroundColor = MetroTheme.ColorTable.CaptionButtonPushedColor.MakeFrozenBrush();
           CaptionGlyphHoverColor = MetroTheme.ColorTable.CaptionGlyphHoverColor.MakeFrozenBrush();
           CaptionGlyphNormalColor = MetroTheme.ColorTable.CaptionGlyphNormalColor.MakeFrozenBrush();
           Grey = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();

           WindowContrastBottomColor = MetroTheme.ColorTable.WindowContrastBottomColor.MakeFrozenBrush();
           BaseColor = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();
           HoverColor = MetroTheme.ColorTable.ControlHoverColor.MakeFrozenBrush();
           SelectedColor = MetroTheme.ColorTable.ControlSelectedColor.MakeFrozenBrush();
           SaveAsImage = Resources.StockResources.GetImage(Zaldaren.Resources.StockImages.WindowClose16).ToBitmapImage();
           OpenImage = Resources.StockResources.GetImage(Zaldaren.Resources.StockImages.ShowCaptionButtons16).ToBitmapImage();
           FileImage = ZaldarenApplication.Doc16.ToBitmapImage();
        }

        public string RecoveryMessage { get; }

        public string FontFamily { get; }

        public int HeaderFontSize { get; }

        public int LabelFontSize { get; }

        public System.Windows.Media.Brush BorderGrey { get; }

        public System.Windows.Media.Brush CaptionText { get; }

        public System.Windows.Media.Brush CaptionGlyphNormalColor { get; }
        
        public System.Windows.Media.Brush CaptionGlyphHoverColor { get; }
        
        public System.Windows.Media.Brush CaptionGlyphHoverBackgroundColor { get; }

        public System.Windows.Media.Brush Grey { get; }

        public System.Windows.Media.Brush WindowContrastBottomColor { get; }

        public System.Windows.Media.Brush BaseColor { get; }

        public System.Windows.Media.Brush HoverColor { get; }

        public System.Windows.Media.Brush SelectedColor { get; }

        public System.Windows.Media.ImageSource SaveAsImage { get; }
        
        public System.Windows.Media.ImageSource OpenImage { get; }
        
        public System.Windows.Media.ImageSource FileImage { get; }
    }
}
