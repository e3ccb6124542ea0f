/*
 * Shows a modal editor for a math equation and returns what the user confirmed. ShowDialog fills a
 * view model from optional existing data, binds it to the dialog, and re-renders the preview
 * browser from the view model's language, markup and color once on load and again whenever any
 * view model property changes. Accepting saves defaults before reading the results; any other
 * close returns an empty result.
 */
using Zaldaren.Design;
using ElbeLia.MathEquations.ViewModel;
using Zaldaren.Wpf.View;
using Zaldaren.Wpf.ViewModel;
using Color = System.Drawing.Color;

namespace ElbeLia.MathEquations.View;

internal sealed partial class MathEquationDialog
{
    public MathEquationDialog()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            MarkupBox.Focus();
            // Placing the caret after the existing text lets editing continue at the end of
            // prefilled markup.
            MarkupBox.CaretIndex = MarkupBox.Text.Length;
        };
    }
    

    public static EquationResult ShowDialog(nint parentWindowHandle, bool replacing = false,
        EquationData? initialData = null)
    {
        var viewModel = new MathEquationViewModel
        {
            IsReplacing = replacing,
            MarkupLanguage = initialData?.MarkupLanguage ?? "latex",
            Markup = initialData?.Markup ?? string.Empty,
            ShortDescription = initialData?.ShortDescription ?? string.Empty,
            LongDescription = initialData?.LongDescription ?? string.Empty,
            DefaultColor = initialData?.DefaultColor ?? ThemeColor.FromColor(Color.Black, 100000)
        };
        var dialog = new MathEquationDialog
        {
            DataContext = viewModel
        };

        viewModel.PropertyChanged += (_, _) => { UpdateBrowser(dialog, viewModel); };
        dialog.Loaded += (_, _) =>
        {
            viewModel.RenderViewModel = dialog.Browser.ViewModel;
            UpdateBrowser(dialog, viewModel);
        };
        // A null dialog result is treated the same as false, so it counts as a cancel.
        if (dialog.ShowCenteredDialog(parentWindowHandle) ?? false)
        {
            viewModel.SaveDefaults();
            return viewModel.GetResults();
        }

        return new EquationResult();
    }

    private static void UpdateBrowser(MathEquationDialog dialog, MathEquationViewModel viewModel)
    {
        dialog.Browser.Update(new EquationData
        {
            MarkupLanguage = viewModel.MarkupLanguage,
            Markup = viewModel.Markup,
            DefaultColor = viewModel.DefaultColor
        });
    }
}
