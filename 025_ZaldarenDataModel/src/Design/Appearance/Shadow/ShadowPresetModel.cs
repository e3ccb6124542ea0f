namespace Zaldaren.DataModel.Design.Appearance.Shadow
{
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The preset, or default, values of a shadow.
    /// </summary>
    [SchemaAttribute("preset")]
    public sealed class ShadowPresetModel : ModelLeafElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the preset value of the shadow.
        /// </summary>
        [SchemaAttribute("val")]
        public EnumValue<ShadowPreset> PresetValue { get; set; } = Enums.ShadowPreset.Custom;

        /// <summary>
        /// Gets or sets the value indicating whether the presets is for an inner or a drop shadow.
        /// </summary>
        [SchemaAttribute("mode")]
        public EnumValue<ShadowPreset> PresetMode { get; set; } = Enums.ShadowPreset.Custom;

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ShadowPresetModel>(deep);

        #endregion
    }
}
