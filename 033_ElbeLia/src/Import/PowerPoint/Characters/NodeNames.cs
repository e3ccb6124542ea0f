namespace ElbeLia.Import.PowerPoint.Characters
{
    /// <summary>
    /// Character XML file node names.
    /// </summary>
    internal static class NodeNames
    {
        /// <summary>
        /// Character node name.
        /// </summary>
        public const string Character = "Character";

        /// <summary>
        /// Character type node name.
        /// </summary>
        public const string CharacterType = "CharacterType";

        /// <summary>
        /// Character id node name.
        /// </summary>
        public const string CharacterId = "CharacterId";

        /// <summary>
        /// Character image file path node name.
        /// </summary>
        public const string CharacterImageFilePath = "CharacterFile";

        /// <summary>
        /// Formatted character image node name.
        /// </summary>
        public const string CharacterFormattedImageFilePath = "FormattedImage";

        /// <summary>
        /// Illustrated character expression node name.
        /// </summary>
        public const string IllustratedCharacterExpression = "CharacterExpression";

        /// <summary>
        /// Illustrated character gesture node name.
        /// </summary>
        public const string IllustratedCharacterPose = "CharacterPose";

        /// <summary>
        /// Illustrated character flip node name.
        /// </summary>
        public const string IllustratedCharacterFlip = "CharacterFlip";

        /// <summary>
        /// Illustrated character perspective node name.
        /// </summary>
        public const string IllustratedCharacterPerspective = "CharacterPerspective";

        /// <summary>
        /// Photographic character pose id node name.
        /// </summary>
        public const string PhotographicCharacterPoseId = "CharacterCrop";

        /// <summary>
        /// Left crop node name
        /// </summary>
        public const string CropLeft = "CropLeft";

        /// <summary>
        /// Top crop node name.
        /// </summary>
        public const string CropTop = "CropTop";

        /// <summary>
        /// Right crop node name.
        /// </summary>
        public const string CropRight = "CropRight";

        /// <summary>
        /// Bottom crop node name.
        /// </summary>
        public const string CropBottom = "CropBottom";

        /// <summary>
        /// Left node name.
        /// </summary>
        public const string Left = "Left";

        /// <summary>
        /// Top node name.
        /// </summary>
        public const string Top = "Top";

        /// <summary>
        /// Width node name.
        /// </summary>
        public const string Width = "Width";

        /// <summary>
        /// Height node name.
        /// </summary>
        public const string Height = "Height";
    }
}
