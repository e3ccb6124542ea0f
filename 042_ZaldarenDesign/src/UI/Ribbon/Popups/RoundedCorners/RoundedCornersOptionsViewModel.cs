using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Zaldaren.Utility;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

/// <summary>
/// Radii, unit and support are always read live from FormatterContext. Only the link state is kept
/// here.
/// </summary>
internal sealed class RoundedCornersOptionsViewModel : NotifyPropertyChangedSource
{
    bool lockValues;

    public bool SupportsRoundedCorners => FormatterContext.SupportsRoundedCorners;

    public string PostFix => UsePercentages == true ? "%" : string.Empty;

    /// <summary>
    /// In percent mode the model stores a fraction, so 50 shown is 0.5 stored.
    /// </summary>
    public float Maximum => UsePercentages == true ? 50f : float.MaxValue;

    public float RadiusTopLeft
    {
        // In percent mode a stored 0.25 reads as 25.
        get => FixRadiusPercentageGet(FormatterContext.ShapeRoundedCornerRadiusTopLeft);
        set
        {
            value = FixRadiusPercentageSet(value);
            // The comparison is in model units. The 1e-05 tolerance stops a percent round trip
            // from writing back an unchanged value.
            if (FloatingPointHelper.Equal(FormatterContext.ShapeRoundedCornerRadiusTopLeft, value, 1e-05)) return;
            // always propagate the change to both the model and the UI
            // if locked the UI will have only one value and it will be applied to all sides
            // if unlocked the user will see their change and the model will also be updated
            // so that when a change event occurs this additional change does not override it
            if(LockValues) FormatterContext.ShapeRoundedCornerRadiusAll = value;
            else FormatterContext.ShapeRoundedCornerRadiusTopLeft = value;
            NotifyRadiusChanged();
        }
    }
        

    public float RadiusTopRight
    {
        get => FixRadiusPercentageGet(FormatterContext.ShapeRoundedCornerRadiusTopRight);
        set
        {
            value = FixRadiusPercentageSet(value);
            if (FloatingPointHelper.Equal(FormatterContext.ShapeRoundedCornerRadiusTopRight, value, 1e-05)) return;
            if(LockValues) FormatterContext.ShapeRoundedCornerRadiusAll = value;
            else FormatterContext.ShapeRoundedCornerRadiusTopRight = value;
            NotifyRadiusChanged();
        }
    }

    public float RadiusBottomRight
    {
        get => FixRadiusPercentageGet(FormatterContext.ShapeRoundedCornerRadiusBottomRight);
        set
        {
            value = FixRadiusPercentageSet(value);
            if (FloatingPointHelper.Equal(FormatterContext.ShapeRoundedCornerRadiusBottomRight, value, 1e-05)) return;
            if(LockValues) FormatterContext.ShapeRoundedCornerRadiusAll = value;
            else FormatterContext.ShapeRoundedCornerRadiusBottomRight = value;
            NotifyRadiusChanged();
        }
    }

    public float RadiusBottomLeft
    {
        get => FixRadiusPercentageGet(FormatterContext.ShapeRoundedCornerRadiusBottomLeft);
        set
        {
            value = FixRadiusPercentageSet(value);
            if (FloatingPointHelper.Equal(FormatterContext.ShapeRoundedCornerRadiusBottomLeft, value, 1e-05)) return;
            if(LockValues) FormatterContext.ShapeRoundedCornerRadiusAll = value;
            else FormatterContext.ShapeRoundedCornerRadiusBottomLeft = value;
            NotifyRadiusChanged();
        }
    }

    public bool? UsePercentages
    {
        get => FormatterContext.ShapeRoundedCornersUsePercentages;
        set
        {
            // A unit change alters how every radius, PostFix and Maximum read, so all of them are
            // refreshed.
            if(FormatterContext.ShapeRoundedCornersUsePercentages == value) return;
            FormatterContext.ShapeRoundedCornersUsePercentages = value;
            NotifyRadiusChanged();
        }
    }

    public bool LockValues
    {
        get => lockValues;
        set
        {
            if (lockValues == value) return;
            lockValues = value;

            // if locking and the radius properties are not the same
            // i.e. one or more corners has been changed and then linked
            // then set it to the maximum of those values
            if (lockValues)
            {
                // These values come through the getters, so they are in display units. The max is
                // converted back below, e.g. 0.1 and 0.3 stored in percent mode read as 10 and 30,
                // giving 0.3.
                var radiusList = new[]
                {
                    RadiusTopLeft,
                    RadiusTopRight,
                    RadiusBottomRight,
                    RadiusBottomLeft
                };
                var max = radiusList.Max();
                FormatterContext.ShapeRoundedCornerRadiusAll = FixRadiusPercentageSet(max); // triggers change event
            }
 
            // Unlinking writes nothing to the model, so each corner keeps its current value.
            NotifyPropertyChanged(nameof(LockValues));
        }
    }

    public bool DialogMode { get; }

    public ICommand ResetToDefaultCommand { get; }

    public RoundedCornersOptionsViewModel(bool dialogMode)
    {
        DialogMode = dialogMode;

        FormatterContext.RoundedCornerChanged += FormatterContext_RoundedCornerChanged;

        ResetToDefaultCommand = new Command(() =>
        {
            // this command will affect all selected shapes
            using var undoGroup = ProjectFile.Current.UndoManager.BeginUndoGrouping(Properties.Resources.RoundedCornersTransactionName);
            // Each shape joins the undo group before its reset, so all resets undo as one step.
            // The group stays open until after the refresh below.
            foreach (var shape in FormatterContext.ShapesToFormat)
            {
                undoGroup.Add(shape);
                shape.EditingContextShape().ResetRoundedCorners();
            }
            // Passes true so link mode follows the reset radii.
            RefreshOptions(true);
        });
    }

    internal void RefreshOptions(bool updateLockSetting)
    {
        NotifyPropertyChanged(nameof(RadiusTopLeft));
        NotifyPropertyChanged(nameof(RadiusTopRight));
        NotifyPropertyChanged(nameof(RadiusBottomRight));
        NotifyPropertyChanged(nameof(RadiusBottomLeft));
        NotifyPropertyChanged(nameof(SupportsRoundedCorners));
        NotifyPropertyChanged(nameof(UsePercentages));
        NotifyPropertyChanged(nameof(PostFix));
        NotifyPropertyChanged(nameof(Maximum));

        if (updateLockSetting)
            SyncLockValuesFromModel();
    }

    // When refreshing after an external change (e.g. a tab/preset switch),
    // this keeps LockValues in sync with the new shape's radius state.
    private void SyncLockValuesFromModel()
    {
        // Linked only when the shared radius is at least 0 and below float.MaxValue. A negative
        // value, float.MaxValue or NaN leaves it unlinked.
        bool shouldBeLocked = FormatterContext.ShapeRoundedCornerRadiusAll >= 0 && FormatterContext.ShapeRoundedCornerRadiusAll < float.MaxValue;
        if (lockValues == shouldBeLocked) return;
        // This sets the field rather than the property, so syncing never runs the max-merge write
        // to the model.
        lockValues = shouldBeLocked;
        NotifyPropertyChanged(nameof(LockValues));
    }

    private float FixRadiusPercentageGet(float radius)
    {
        // A null UsePercentages counts as points.
        if (UsePercentages == true)
            return radius * 100;
        return radius;
    }

    private float FixRadiusPercentageSet(float radius)
    {
        if (UsePercentages == true)
            return radius / 100;
        return radius;
    }

    private void NotifyRadiusChanged([CallerMemberName] string propertyName = "")
    {
        // forces all four corner radius to be updated for both limited & unlocked modes
        RefreshOptions(false);

        NotifyPropertyChanged(propertyName);
    }

    private void FormatterContext_RoundedCornerChanged(object sender, System.EventArgs e)
    {
        // don't drive selection or lock changes from the model, only update the properties UI
        RefreshOptions(false);
    }
}
