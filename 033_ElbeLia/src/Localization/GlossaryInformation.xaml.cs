/*
 * Declares a WPF user control for showing glossary information: the constructor loads its
 * XAML-defined layout, and five dependency properties let a host bind a grid width, the selected
 * glossary, a tooltip for target tags, and a deleted-glossary message with its visibility flag.
 * Each CLR property only wraps GetValue/SetValue on its registered DependencyProperty. So
 * bindings, styles and change notification go through the WPF property system, and the control has
 * no backing fields of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Localization;

public partial class GlossaryInformation : UserControl
{
  public GlossaryInformation()
  {
    // Builds the visual tree declared in the XAML part of this partial class. The dependency
    // properties start at their registered defaults until a binding or setter changes them.
    InitializeComponent();
  }

  public double GridWidth
  {
    get => (double)GetValue(GridWidthProperty);
    set => SetValue(GridWidthProperty, value);
  }

  public TranslationGlossary GlossarySelection
  {
    get => (TranslationGlossary)GetValue(GlossarySelectionProperty);
    set => SetValue(GlossarySelectionProperty, value);
  }

  public string GlossaryTargetTagsTooltipText
  {
    get => (string)GetValue(GlossaryTargetTagsTooltipTextProperty);
    set => SetValue(GlossaryTargetTagsTooltipTextProperty, value);
  }

  public bool ShowPreviousGlossaryWasDeletedMessage
  {
    get => (bool)GetValue(ShowPreviousGlossaryWasDeletedMessageProperty);
    set => SetValue(ShowPreviousGlossaryWasDeletedMessageProperty, value);
  }

  public string GlossaryDeletedMessage
  {
    get => (string)GetValue(GlossaryDeletedMessageProperty);
    set => SetValue(GlossaryDeletedMessageProperty, value);
  }

  /// <summary>
  /// Falls back to a width of 288.0 while nothing sets or binds GridWidth.
  /// </summary>
  public static readonly DependencyProperty GridWidthProperty = DependencyProperty.Register(
    nameof(GridWidth),
    typeof(double),
    typeof(GlossaryInformation),
    new PropertyMetadata(288.0));

  /// <summary>
  /// Defaults to null, so anything reading GlossarySelection must handle the case where no glossary
  /// is selected.
  /// </summary>
  public static readonly DependencyProperty GlossarySelectionProperty = DependencyProperty.Register(
    nameof(GlossarySelection),
    typeof(TranslationGlossary),
    typeof(GlossaryInformation),
    new PropertyMetadata(null));

  public static readonly DependencyProperty GlossaryTargetTagsTooltipTextProperty = DependencyProperty.Register(
    nameof(GlossaryTargetTagsTooltipText),
    typeof(string),
    typeof(GlossaryInformation),
    new PropertyMetadata(string.Empty));

  /// <summary>
  /// The deleted-glossary message flag starts as false.
  /// </summary>
  public static readonly DependencyProperty ShowPreviousGlossaryWasDeletedMessageProperty = DependencyProperty.Register(
    nameof(ShowPreviousGlossaryWasDeletedMessage),
    typeof(bool),
    typeof(GlossaryInformation),
    new PropertyMetadata(false));

  public static readonly DependencyProperty GlossaryDeletedMessageProperty = DependencyProperty.Register(
    nameof(GlossaryDeletedMessage),
    typeof(string),
    typeof(GlossaryInformation),
    new PropertyMetadata(string.Empty));
}
