/*
 * Backs the insert or replace equation dialog. It holds the editable markup, descriptions and
 * color, and tracks a render view model so insertion is enabled only after a valid render.
 * GetResults packs everything into an EquationResult, and IsReplacing picks the title and button
 * text.
 */
using Zaldaren.Design;
using ElbeLia.Properties;

namespace ElbeLia.MathEquations.ViewModel;

internal sealed class MathEquationViewModel : NotifyPropertyChangedSource
{
    private string markup;
    private string markupLanguage;
    private string shortDescription;
    private string longDescription;
    private ThemeColor defaultColor;
    private MathEquationRenderControlViewModel renderViewModel;

    public string MarkupLanguage
    {
        get => markupLanguage;
        set => SetField(ref markupLanguage, value);
    }

    public string Markup
    {
        get => markup;
        set => SetField(ref markup, value);
    }

    public string ShortDescription
    {
        get => shortDescription;
        set => SetField(ref shortDescription, value);
    }

    public string LongDescription
    {
        get => longDescription;
        set => SetField(ref longDescription, value);
    }

    public ThemeColor DefaultColor
    {
        get => defaultColor;
        set => SetField(ref defaultColor, value);
    }

    /// <summary>
    /// False until a render view model is attached and its result is valid.
    /// </summary>
    public bool InsertEnabled => renderViewModel?.RenderResult?.IsValid == true;

    public MathEquationRenderControlViewModel RenderViewModel
    {
        set
        {
            // Write-once: later assignments are ignored, so only the first render view model is
            // ever subscribed.
            if (renderViewModel != null)
            {
                return;
            }

            renderViewModel = value;
            renderViewModel.PropertyChanged += (sender, args) =>
            {
                if (sender != renderViewModel)
                {
                    return;
                }

                // Only RenderResult changes from that instance affect InsertEnabled.
                if (args.PropertyName != nameof(MathEquationRenderControlViewModel.RenderResult))
                {
                    return;
                }
                OnRenderUpdate();
            };
            // Raised at once so the dialog picks up the attached model's current result.
            OnRenderUpdate();
        }
    }

    public string Title => IsReplacing
        ? ElbeLia.Properties.Resources.MathExpressionDialogTitleReplace
        : ElbeLia.Properties.Resources.MathExpressionDialogTitleInsert;

    public string InsertButtonText => IsReplacing
        ? ElbeLia.Properties.Resources.MathExpressionReplaceButtonText
        : ElbeLia.Properties.Resources.MathExpressionInsertButtonText;

    /// <summary>
    /// Has no change notification, so Title and InsertButtonText use whatever value it holds when
    /// they are read.
    /// </summary>
    public bool IsReplacing { get; set; }

    public void SaveDefaults()
    {
    }

    public EquationResult GetResults()
    {
        var equationData = new EquationData
        {
            Markup = Markup,
            MarkupLanguage = MarkupLanguage,
            ShortDescription = ShortDescription,
            LongDescription = LongDescription,
            DefaultColor = DefaultColor
        };

        // RenderResult is null when no render view model was attached. The EquationData is a fresh
        // snapshot of the current fields.
        var result = new EquationResult
        {
            EquationData = equationData,
            RenderResult = renderViewModel?.RenderResult
        };

        return result;
    }

    private void OnRenderUpdate()
    {
        NotifyPropertyChanged(nameof(InsertEnabled));
    }
}
