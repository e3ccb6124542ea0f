using System;
using System.ComponentModel;
using System.Drawing;
using CefSharp;
using ElbeLia.Internal;
using ElbeLia.MathEquations.ViewModel;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace ElbeLia.MathEquations.View;

/// <summary>
/// The host object of the equation preview page: the page reads the markup, its language and the
/// default colour from it and reports each rendering back; a change of any of the three is passed
/// on to the page as the equation to render.
/// </summary>
internal sealed class MathEquationRenderHostApi : BrowserControlHostApiBase
{
    private const string SlComponentsDestination = "math-equations";
    private const string EquationChangedMethodName = "EquationChanged";

    private readonly MathEquationRenderControlViewModel viewModel;

    internal MathEquationRenderHostApi(
        IWebBrowser webBrowser,
        MathEquationRenderControlViewModel viewModel,
        IProjectProvider projectProvider,
        Func<string, string, string, string, string[], string> showMessageBox) : base(webBrowser, viewModel, projectProvider, showMessageBox)
    {
        this.viewModel = viewModel;
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    protected override string StorylineComponentsDestination => SlComponentsDestination;

    protected override ILogger Logger => Loggers.Shapes;

    public string GetMarkup() => viewModel.Markup;

    public string GetMarkupLanguage() => viewModel.MarkupLanguage;

    /// <summary>
    /// The default colour as an HTML colour, resolved against the current slide's theme colours.
    /// </summary>
    public string GetDefaultColor() => ColorTranslator.ToHtml(viewModel.DefaultColor.ToColor(
        Zaldaren.Design.ProjectProvider.CurrentThemeColors,
        Zaldaren.Design.ProjectProvider.CurrentThemeColorScheme));

    /// <summary>
    /// The page's rendering of the current markup: the SVG, and whether the markup was valid.
    /// </summary>
    public void SetRenderResult(string svg, bool isValid)
    {
        viewModel.RenderResult = new EquationRenderResult { Svg = svg, IsValid = isValid };
    }

    public override void Dispose()
    {
        viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        base.Dispose();
    }

    // The preview is not counted with the browser page loads.
    protected override void IncrementBrowserPageLoadCount() { }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(MathEquationRenderControlViewModel.Markup)
            or nameof(MathEquationRenderControlViewModel.MarkupLanguage)
            or nameof(MathEquationRenderControlViewModel.DefaultColor))
        {
            ExecuteScriptAsync(EquationChangedMethodName);
        }
    }
}
