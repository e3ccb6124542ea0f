namespace Zaldaren.Design.Properties {
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string AndRecordWebcamDotDotDot {
            get {
                return ResourceManager.GetString("AndRecordWebcamDotDotDot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ContentLibrary {
            get {
                return ResourceManager.GetString("ContentLibrary", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Dialogs {
            get {
                return ResourceManager.GetString("Dialogs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ErrorListToolTipTitle {
            get {
                return ResourceManager.GetString("ErrorListToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string FormatTextIncreaseLineSpacing {
            get {
                return ResourceManager.GetString("FormatTextIncreaseLineSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewCustomMotionPathCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewCustomMotionPathCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDecagonCommandText {
            get {
                return ResourceManager.GetString("NewDecagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDecagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDecagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDecagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDecagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiagonalStripeCommandText {
            get {
                return ResourceManager.GetString("NewDiagonalStripeCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiagonalStripeCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDiagonalStripeCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiagonalStripeCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDiagonalStripeCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiamondCommandText {
            get {
                return ResourceManager.GetString("NewDiamondCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiamondCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDiamondCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDiamondCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDiamondCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDivisionCommandText {
            get {
                return ResourceManager.GetString("NewDivisionCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDivisionCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDivisionCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDivisionCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDivisionCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDodecagonCommandText {
            get {
                return ResourceManager.GetString("NewDodecagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDodecagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDodecagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDodecagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDodecagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDonutCommandText {
            get {
                return ResourceManager.GetString("NewDonutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDonutCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDonutCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDonutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDonutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDoubleArrowCommandText {
            get {
                return ResourceManager.GetString("NewDoubleArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDoubleArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDoubleArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDoubleArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDoubleArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDownArrowCommandText {
            get {
                return ResourceManager.GetString("NewDownArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDownArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewDownArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewDownArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewDownArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewEqualCommandText {
            get {
                return ResourceManager.GetString("NewEqualCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewEqualCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewEqualCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewEqualCommandTransactionName {
            get {
                return ResourceManager.GetString("NewEqualCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewExplosion1CommandText {
            get {
                return ResourceManager.GetString("NewExplosion1CommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewExplosion1CommandTransactionName {
            get {
                return ResourceManager.GetString("NewExplosion1CommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewExplosion2CommandText {
            get {
                return ResourceManager.GetString("NewExplosion2CommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewExplosion2CommandTransactionName {
            get {
                return ResourceManager.GetString("NewExplosion2CommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFlashCommandText {
            get {
                return ResourceManager.GetString("NewFlashCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFlashCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewFlashCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFlashCommandTransactionName {
            get {
                return ResourceManager.GetString("NewFlashCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFoldedCornerCommandText {
            get {
                return ResourceManager.GetString("NewFoldedCornerCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFoldedCornerCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewFoldedCornerCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFoldedCornerCommandTransactionName {
            get {
                return ResourceManager.GetString("NewFoldedCornerCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFrameCommandText {
            get {
                return ResourceManager.GetString("NewFrameCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFrameCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewFrameCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFrameCommandTransactionName {
            get {
                return ResourceManager.GetString("NewFrameCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFreeformCommandText {
            get {
                return ResourceManager.GetString("NewFreeformCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFreeformCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewFreeformCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewFreeformCommandTransactionName {
            get {
                return ResourceManager.GetString("NewFreeformCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHalfFrameCommandText {
            get {
                return ResourceManager.GetString("NewHalfFrameCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHalfFrameCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewHalfFrameCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHalfFrameCommandTransactionName {
            get {
                return ResourceManager.GetString("NewHalfFrameCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHeptagonCommandText {
            get {
                return ResourceManager.GetString("NewHeptagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHeptagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewHeptagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHeptagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewHeptagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHexagonCommandText {
            get {
                return ResourceManager.GetString("NewHexagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHexagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewHexagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHexagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewHexagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewHyperlinkCommandText {
            get {
                return ResourceManager.GetString("NewHyperlinkCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewItemCommandText {
            get {
                return ResourceManager.GetString("NewItemCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewItemCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewItemCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLShapeCommandText {
            get {
                return ResourceManager.GetString("NewLShapeCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLShapeCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewLShapeCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLShapeCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLShapeCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftArrowCommandText {
            get {
                return ResourceManager.GetString("NewLeftArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewLeftArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLeftArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftRightArrowCommandText {
            get {
                return ResourceManager.GetString("NewLeftRightArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftRightArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewLeftRightArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLeftRightArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLeftRightArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyOvalCalloutCommandText {
            get {
                return ResourceManager.GetString("NewLegacyOvalCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyOvalCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLegacyOvalCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyRectangularCalloutCommandText {
            get {
                return ResourceManager.GetString("NewLegacyRectangularCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyRectangularCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLegacyRectangularCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyRoundedRectangularCalloutCommandText {
            get {
                return ResourceManager.GetString("NewLegacyRoundedRectangularCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLegacyRoundedRectangularCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLegacyRoundedRectangularCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLightningBoltCommandText {
            get {
                return ResourceManager.GetString("NewLightningBoltCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLightningBoltCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewLightningBoltCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLightningBoltCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLightningBoltCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1AccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout1AccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1AccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout1AccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1BorderAndAccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout1BorderAndAccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1BorderAndAccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout1BorderAndAccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1CommandText {
            get {
                return ResourceManager.GetString("NewLineCallout1CommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1CommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout1CommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1NoBorderCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout1NoBorderCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout1NoBorderCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout1NoBorderCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2AccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout2AccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2AccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout2AccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2BorderAndAccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout2BorderAndAccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2BorderAndAccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout2BorderAndAccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2CommandText {
            get {
                return ResourceManager.GetString("NewLineCallout2CommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2CommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout2CommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2NoBorderCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout2NoBorderCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout2NoBorderCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout2NoBorderCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3AccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout3AccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3AccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout3AccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3BorderAndAccentBarCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout3BorderAndAccentBarCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3BorderAndAccentBarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout3BorderAndAccentBarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3CommandText {
            get {
                return ResourceManager.GetString("NewLineCallout3CommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3CommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout3CommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3NoBorderCommandText {
            get {
                return ResourceManager.GetString("NewLineCallout3NoBorderCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCallout3NoBorderCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCallout3NoBorderCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCommandText {
            get {
                return ResourceManager.GetString("NewLineCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewLineCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewLineCommandTransactionName {
            get {
                return ResourceManager.GetString("NewLineCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMinusCommandText {
            get {
                return ResourceManager.GetString("NewMinusCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMinusCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewMinusCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMinusCommandTransactionName {
            get {
                return ResourceManager.GetString("NewMinusCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMoonCommandText {
            get {
                return ResourceManager.GetString("NewMoonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMoonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewMoonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMoonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewMoonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMultiplyCommandText {
            get {
                return ResourceManager.GetString("NewMultiplyCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMultiplyCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewMultiplyCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewMultiplyCommandTransactionName {
            get {
                return ResourceManager.GetString("NewMultiplyCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNoSymbolCommandText {
            get {
                return ResourceManager.GetString("NewNoSymbolCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNoSymbolCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewNoSymbolCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNoSymbolCommandTransactionName {
            get {
                return ResourceManager.GetString("NewNoSymbolCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotEqualCommandText {
            get {
                return ResourceManager.GetString("NewNotEqualCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotEqualCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewNotEqualCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotEqualCommandTransactionName {
            get {
                return ResourceManager.GetString("NewNotEqualCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotchedRightArrowCommandText {
            get {
                return ResourceManager.GetString("NewNotchedRightArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotchedRightArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewNotchedRightArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewNotchedRightArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewNotchedRightArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOctagonCommandText {
            get {
                return ResourceManager.GetString("NewOctagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOctagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewOctagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOctagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewOctagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCalloutCommandText {
            get {
                return ResourceManager.GetString("NewOvalCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewOvalCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCalloutNoPointerCommandText {
            get {
                return ResourceManager.GetString("NewOvalCalloutNoPointerCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCommandText {
            get {
                return ResourceManager.GetString("NewOvalCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewOvalCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewOvalCommandTransactionName {
            get {
                return ResourceManager.GetString("NewOvalCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewParallelogramCommandText {
            get {
                return ResourceManager.GetString("NewParallelogramCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewParallelogramCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewParallelogramCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewParallelogramCommandTransactionName {
            get {
                return ResourceManager.GetString("NewParallelogramCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonArrowCommandText {
            get {
                return ResourceManager.GetString("NewPentagonArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewPentagonArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPentagonArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonCommandText {
            get {
                return ResourceManager.GetString("NewPentagonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewPentagonCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPentagonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPentagonCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPieCommandText {
            get {
                return ResourceManager.GetString("NewPieCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPieCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewPieCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPieCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPieCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlaqueCommandText {
            get {
                return ResourceManager.GetString("NewPlaqueCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlaqueCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewPlaqueCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlaqueCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPlaqueCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlusCommandText {
            get {
                return ResourceManager.GetString("NewPlusCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlusCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewPlusCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPlusCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPlusCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewPolygonCommandTransactionName {
            get {
                return ResourceManager.GetString("NewPolygonCommandTransactionName", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonCommandText {
            get {
                return ResourceManager.GetString("NewRadioButtonCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonStyle1CommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRadioButtonStyle1CommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonStyle2CommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRadioButtonStyle2CommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonStyle3CommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRadioButtonStyle3CommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonStyle4CommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRadioButtonStyle4CommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangleCommandText {
            get {
                return ResourceManager.GetString("NewRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangularCalloutCommandText {
            get {
                return ResourceManager.GetString("NewRectangularCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangularCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRectangularCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRectangularCalloutNoPointerCommandText {
            get {
                return ResourceManager.GetString("NewRectangularCalloutNoPointerCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightArrowCommandText {
            get {
                return ResourceManager.GetString("NewRightArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRightArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRightArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightTriangleCommandText {
            get {
                return ResourceManager.GetString("NewRightTriangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightTriangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRightTriangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRightTriangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRightTriangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundDiagonalCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewRoundDiagonalCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundDiagonalCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRoundDiagonalCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundDiagonalCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRoundDiagonalCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSameSideCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewRoundSameSideCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSameSideCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRoundSameSideCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSameSideCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRoundSameSideCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSingleCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewRoundSingleCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSingleCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRoundSingleCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundSingleCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRoundSingleCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangleCommandText {
            get {
                return ResourceManager.GetString("NewRoundedRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewRoundedRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRoundedRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangularCalloutCommandText {
            get {
                return ResourceManager.GetString("NewRoundedRectangularCalloutCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangularCalloutCommandTransactionName {
            get {
                return ResourceManager.GetString("NewRoundedRectangularCalloutCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRoundedRectangularCalloutNoPointerCommandText {
            get {
                return ResourceManager.GetString("NewRoundedRectangularCalloutNoPointerCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewScribbleCommandText {
            get {
                return ResourceManager.GetString("NewScribbleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewScribbleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewScribbleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewScribbleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewScribbleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewShapeCommandText {
            get {
                return ResourceManager.GetString("NewShapeCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSlideCommandText {
            get {
                return ResourceManager.GetString("NewSlideCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSlideCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSlideCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSlideCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSlideCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSmileyFaceCommandText {
            get {
                return ResourceManager.GetString("NewSmileyFaceCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSmileyFaceCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSmileyFaceCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSmileyFaceCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSmileyFaceCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipAndRoundSingleCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewSnipAndRoundSingleCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipAndRoundSingleCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSnipAndRoundSingleCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipAndRoundSingleCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSnipAndRoundSingleCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipDiagonalCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewSnipDiagonalCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipDiagonalCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSnipDiagonalCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipDiagonalCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSnipDiagonalCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSameSideCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewSnipSameSideCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSameSideCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSnipSameSideCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSameSideCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSnipSameSideCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSingleCornerRectangleCommandText {
            get {
                return ResourceManager.GetString("NewSnipSingleCornerRectangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSingleCornerRectangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewSnipSingleCornerRectangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewSnipSingleCornerRectangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewSnipSingleCornerRectangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewStarCommandTransactionName {
            get {
                return ResourceManager.GetString("NewStarCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewStripedRightArrowCommandText {
            get {
                return ResourceManager.GetString("NewStripedRightArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewStripedRightArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewStripedRightArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewStripedRightArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewStripedRightArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTextBoxCommandText {
            get {
                return ResourceManager.GetString("NewTextBoxCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTextBoxCommandTransactionName {
            get {
                return ResourceManager.GetString("NewTextBoxCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTextEntryCommandText {
            get {
                return ResourceManager.GetString("NewTextEntryCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTextEntryCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewTextEntryCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTextEntryCommandTransactionName {
            get {
                return ResourceManager.GetString("NewTextEntryCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTrapezoidCommandText {
            get {
                return ResourceManager.GetString("NewTrapezoidCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTrapezoidCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewTrapezoidCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTrapezoidCommandTransactionName {
            get {
                return ResourceManager.GetString("NewTrapezoidCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTriangleCommandText {
            get {
                return ResourceManager.GetString("NewTriangleCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTriangleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewTriangleCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewTriangleCommandTransactionName {
            get {
                return ResourceManager.GetString("NewTriangleCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpArrowCommandText {
            get {
                return ResourceManager.GetString("NewUpArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewUpArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewUpArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpDownArrowCommandText {
            get {
                return ResourceManager.GetString("NewUpDownArrowCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpDownArrowCommandToolTipTitle {
            get {
                return ResourceManager.GetString("NewUpDownArrowCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewUpDownArrowCommandTransactionName {
            get {
                return ResourceManager.GetString("NewUpDownArrowCommandTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewVideoCommandBrowseTitle {
            get {
                return ResourceManager.GetString("NewVideoCommandBrowseTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NextCaptureFormat {
            get {
                return ResourceManager.GetString("NextCaptureFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoBorder {
            get {
                return ResourceManager.GetString("NoBorder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoBorderToolTipTitle {
            get {
                return ResourceManager.GetString("NoBorderToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoEmptyName {
            get {
                return ResourceManager.GetString("NoEmptyName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoFavoriteSlides {
            get {
                return ResourceManager.GetString("NoFavoriteSlides", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoFill {
            get {
                return ResourceManager.GetString("NoFill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoFillTransactionName {
            get {
                return ResourceManager.GetString("NoFillTransactionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoGradient {
            get {
                return ResourceManager.GetString("NoGradient", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoSlidesUsingLayout {
            get {
                return ResourceManager.GetString("NoSlidesUsingLayout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NoSlidesUsingMaster {
            get {
                return ResourceManager.GetString("NoSlidesUsingMaster", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NormalView {
            get {
                return ResourceManager.GetString("NormalView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NotesToolTipTitle {
            get {
                return ResourceManager.GetString("NotesToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumberOfScenes {
            get {
                return ResourceManager.GetString("NumberOfScenes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumberingSettings {
            get {
                return ResourceManager.GetString("NumberingSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ObjectCommandText {
            get {
                return ResourceManager.GetString("ObjectCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ObjectCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ObjectCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OneScene {
            get {
                return ResourceManager.GetString("OneScene", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OnlineSupportCommandText {
            get {
                return ResourceManager.GetString("OnlineSupportCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OnlineSupportCommandToolTipTitle {
            get {
                return ResourceManager.GetString("OnlineSupportCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenAudioToolTipTitle {
            get {
                return ResourceManager.GetString("OpenAudioToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenCommandText {
            get {
                return ResourceManager.GetString("OpenCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenCommandToolTipTitle {
            get {
                return ResourceManager.GetString("OpenCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenItemCommandText {
            get {
                return ResourceManager.GetString("OpenItemCommandText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenItemCommandToolTipTitle {
            get {
                return ResourceManager.GetString("OpenItemCommandToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OpenLabelsFile {
            get {
                return ResourceManager.GetString("OpenLabelsFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OrderObjects {
            get {
                return ResourceManager.GetString("OrderObjects", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OrientShapeToPath {
            get {
                return ResourceManager.GetString("OrientShapeToPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OriginLocked {
            get {
                return ResourceManager.GetString("OriginLocked", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OriginUnlocked {
            get {
                return ResourceManager.GetString("OriginUnlocked", resourceCulture);
            }
        }



        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebcamCapturesFolder {
            get {
                return ResourceManager.GetString("WebcamCapturesFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string XColon {
            get {
                return ResourceManager.GetString("XColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string XLocation {
            get {
                return ResourceManager.GetString("XLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string XPx {
            get {
                return ResourceManager.GetString("XPx", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string XZoomPercent {
            get {
                return ResourceManager.GetString("XZoomPercent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string XliffWordTranslation {
            get {
                return ResourceManager.GetString("XliffWordTranslation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string YColon {
            get {
                return ResourceManager.GetString("YColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string YLocation {
            get {
                return ResourceManager.GetString("YLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ZoomDialogToolTipTitle {
            get {
                return ResourceManager.GetString("ZoomDialogToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ZoomFitToolTipTitle {
            get {
                return ResourceManager.GetString("ZoomFitToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ZoomNewLinePicture {
            get {
                return ResourceManager.GetString("ZoomNewLinePicture", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ZoomPicture {
            get {
                return ResourceManager.GetString("ZoomPicture", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ZoomToolTipTitle {
            get {
                return ResourceManager.GetString("ZoomToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NewRadioButtonCommand {
            get {
                return ResourceManager.GetString("NewRadioButtonCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string MissingFonts {
            get {
                return ResourceManager.GetString("MissingFonts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string MissingFontsMessage {
            get {
                return ResourceManager.GetString("MissingFontsMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ContinueOpening {
            get {
                return ResourceManager.GetString("ContinueOpening", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string AndReplaceColon {
            get {
                return ResourceManager.GetString("AndReplaceColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SnapObjectsToGrid {
            get {
                return ResourceManager.GetString("SnapObjectsToGrid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SnapObjectsToObjects {
            get {
                return ResourceManager.GetString("SnapObjectsToObjects", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LockGuides {
            get {
                return ResourceManager.GetString("LockGuides", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string GridSpacing {
            get {
                return ResourceManager.GetString("GridSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ThemeFontsHeading {
            get {
                return ResourceManager.GetString("ThemeFontsHeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ThemeFontsBody {
            get {
                return ResourceManager.GetString("ThemeFontsBody", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ThemeFontsName {
            get {
                return ResourceManager.GetString("ThemeFontsName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeEqualTo {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeEqualTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeBetween {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeBetween", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeGreaterThan {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeGreaterThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeGreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeGreaterThanOrEqualTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeLessThan {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeLessThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeLessThanOrEqualTo {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeLessThanOrEqualTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeNotEqualTo {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeNotEqualTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NumericAnswerValueTypeNotBetween {
            get {
                return ResourceManager.GetString("NumericAnswerValueTypeNotBetween", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string NotTracked {
            get {
                return ResourceManager.GetString("NotTracked", resourceCulture);
            }
        }
    }
}
