namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Numeric block whose value is constrained by Minimum, Maximum, step Increment and the
/// DecimalPlaces shown.
/// </summary>
internal interface INumericEditorBlock : IValueBlock<double>, INumericEditor
{
}
