/*
 * A tool tab whose numeric boxes and checkboxes are two-way bound to one ThreeDObjectViewModel for
 * model rotation, model position, camera position, field of view, zoom, key and orbit options. The
 * tab is enabled only while ThreeDObjectContext reports 3D object support, checked again on every
 * visibility change and whenever appearances are set. Each rotation box wraps its value into the 0
 * to 360 range whenever it changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox.Tools;

/// <summary>
/// 3D Object Tab
/// </summary>
public partial class ThreeDObjectTab : ToolTab
{
    /// <summary>
    /// Degree suffix shown after the value in the three rotation boxes.
    /// </summary>
    const string RotationPostFix = "°";

    /// <summary>
    /// Data source for every binding set up in the constructor.
    /// </summary>
    private readonly ThreeDObjectViewModel viewModel = new();

    public ThreeDObjectTab()
    {
        InitializeComponent();

        // bindings
        checkBoxKeys.DataBindings.Add("Checked", viewModel, nameof(viewModel.EnableKeys), true, DataSourceUpdateMode.OnPropertyChanged);
        // With DataSourceUpdateMode.OnPropertyChanged the view model is written as soon as the
        // control's value changes, not when focus leaves it.
        checkBoxOrbit.DataBindings.Add("Checked", viewModel, nameof(viewModel.EnableOrbit), true, DataSourceUpdateMode.OnPropertyChanged);
        numericModelRotX.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelRotationX), true, DataSourceUpdateMode.OnPropertyChanged);
        numericModelRotY.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelRotationY), true, DataSourceUpdateMode.OnPropertyChanged);
        numericModelRotZ.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelRotationZ), true, DataSourceUpdateMode.OnPropertyChanged);

        numericModelPosX.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelPositionX), true, DataSourceUpdateMode.OnPropertyChanged);
        numericModelPosY.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelPositionY), true, DataSourceUpdateMode.OnPropertyChanged);
        numericModelPosZ.DataBindings.Add("Value", viewModel, nameof(viewModel.ModelPositionZ), true, DataSourceUpdateMode.OnPropertyChanged);

        numericCamPosX.DataBindings.Add("Value", viewModel, nameof(viewModel.CameraPositionX), true, DataSourceUpdateMode.OnPropertyChanged);
        numericCamPosY.DataBindings.Add("Value", viewModel, nameof(viewModel.CameraPositionY), true, DataSourceUpdateMode.OnPropertyChanged);
        numericCamPosZ.DataBindings.Add("Value", viewModel, nameof(viewModel.CameraPositionZ), true, DataSourceUpdateMode.OnPropertyChanged);

        numericFov.DataBindings.Add("Value", viewModel, nameof(viewModel.CameraFov), true, DataSourceUpdateMode.OnPropertyChanged);
        numericZoom.DataBindings.Add("Value", viewModel, nameof(viewModel.CameraZoom), true, DataSourceUpdateMode.OnPropertyChanged);

        // initialize
        this.numericModelRotX.PostFix = RotationPostFix;
        this.numericModelRotY.PostFix = RotationPostFix;
        this.numericModelRotZ.PostFix = RotationPostFix;

        // when visibility changes update the enabled state
        this.VisibleChanged += ThreeDObjectTab_VisibleChanged;
    }

    public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
    {
        base.SetAppearances(appearances);

        // The support flag is read from the static ThreeDObjectContext, so the tab can be disabled
        // even though appearances were supplied.
        Enabled = Design.UI.Ribbon.ThreeDObjectContext.SupportsThreeDObjects;

        viewModel.RefreshOptions();
    }

    private void ThreeDObjectTab_VisibleChanged(object sender, EventArgs e) => Enabled = Design.UI.Ribbon.ThreeDObjectContext.SupportsThreeDObjects;

    #region UI Bindings

    private void numericModelRotX_ValueChanged(object sender, EventArgs e) => ValidateRotation(numericModelRotX);

    private void numericModelRotY_ValueChanged(object sender, EventArgs e) => ValidateRotation(numericModelRotY);

    private void numericModelRotZ_ValueChanged(object sender, EventArgs e) => ValidateRotation(numericModelRotZ);

    /// <summary>
    /// Adding 360 before the second modulo turns negative remainders positive: -30 gives -30, then
    /// 330, then 330; 370 gives 10, then 370, then 10; -0.5 gives 359.5.
    /// </summary>
    private void ValidateRotation(MetroNumericUpDown rot) => rot.Value = ((rot.Value % 360) + 360) % 360;

    #endregion
}
