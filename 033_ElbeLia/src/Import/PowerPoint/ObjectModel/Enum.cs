/*
 * Declares integer-valued enumerations for the PowerPoint import object model: shape kinds, text
 * auto-size and baseline settings, bullet, callout, fill and gradient options, horizontal anchors
 * and language identifiers. The types hold no methods and no state; they are fixed value sets that
 * other code casts integers to and compares against. Every enum here reserves -2 for a Mixed
 * member alongside its positive values. Only MsoAutoShapeType attaches extra data, a BaseName
 * attribute with a readable label on each member, and several members share one label. Each member
 * has an explicit number, so reordering members changes nothing, but changing a number changes
 * which member any cast or stored integer maps to.
 */
using System;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Shape kinds numbered without gaps from 1 to 183, plus -2 for Mixed, so each integer in
    /// 1..183 casts to exactly one named member. Each member carries a BaseName label, and the
    /// labels are not unique: Explosion, Line Callout, Rounded Rectangle, Snipped Rectangle and
    /// Chart each label two or more members, so a label alone cannot identify one shape kind. No
    /// member has the value 0, so default(MsoAutoShapeType) is an unnamed value whose ToString is
    /// "0".
    /// </summary>
    public enum MsoAutoShapeType
    {
        /// <summary>
        /// The -2 Mixed value is labelled Connector, so anything that reads BaseName for this
        /// member gets Connector rather than a Mixed label.
        /// </summary>
        [BaseName("Connector")]
        msoShapeMixed = -2,
        [BaseName("Rectangle")]
        msoShapeRectangle = 1,
        [BaseName("Parallelogram")]
        msoShapeParallelogram = 2,
        [BaseName("Trapezoid")]
        msoShapeTrapezoid = 3,
        [BaseName("Diamond")]
        msoShapeDiamond = 4,
        [BaseName("Rounded Rectangle")]
        msoShapeRoundedRectangle = 5,
        [BaseName("Octagon")]
        msoShapeOctagon = 6,
        [BaseName("Isosceles Triangle")]
        msoShapeIsoscelesTriangle = 7,
        [BaseName("Right Triangle")]
        msoShapeRightTriangle = 8,
        [BaseName("Oval")]
        msoShapeOval = 9,
        [BaseName("Hexagon")]
        msoShapeHexagon = 10,
        [BaseName("Cross")]
        msoShapeCross = 11,
        [BaseName("Regular Pentagon")]
        msoShapeRegularPentagon = 12,
        [BaseName("Can")]
        msoShapeCan = 13,
        [BaseName("Cube")]
        msoShapeCube = 14,
        [BaseName("Bevel")]
        msoShapeBevel = 15,
        [BaseName("Folded Corner")]
        msoShapeFoldedCorner = 16,
        [BaseName("Smiley Face")]
        msoShapeSmileyFace = 17,
        [BaseName("Donut")]
        msoShapeDonut = 18,
        [BaseName("No Symbol")]
        msoShapeNoSymbol = 19,
        [BaseName("Block Arc")]
        msoShapeBlockArc = 20,
        [BaseName("Heart")]
        msoShapeHeart = 21,
        [BaseName("Lightning Bolt")]
        msoShapeLightningBolt = 22,
        [BaseName("Sun")]
        msoShapeSun = 23,
        [BaseName("Moon")]
        msoShapeMoon = 24,
        [BaseName("Arc")]
        msoShapeArc = 25,
        [BaseName("Double Bracket")]
        msoShapeDoubleBracket = 26,
        [BaseName("Double Brace")]
        msoShapeDoubleBrace = 27,
        [BaseName("Plaque")]
        msoShapePlaque = 28,
        [BaseName("Left Bracket")]
        msoShapeLeftBracket = 29,
        [BaseName("Right Bracket")]
        msoShapeRightBracket = 30,
        [BaseName("Left Brace")]
        msoShapeLeftBrace = 31,
        [BaseName("Right Brace")]
        msoShapeRightBrace = 32,
        [BaseName("Right Arrow")]
        msoShapeRightArrow = 33,
        [BaseName("Left Arrow")]
        msoShapeLeftArrow = 34,
        [BaseName("Up Arrow")]
        msoShapeUpArrow = 35,
        [BaseName("Down Arrow")]
        msoShapeDownArrow = 36,
        [BaseName("Left Right Arrow")]
        msoShapeLeftRightArrow = 37,
        [BaseName("Up Down Arrow")]
        msoShapeUpDownArrow = 38,
        [BaseName("Quad Arrow")]
        msoShapeQuadArrow = 39,
        [BaseName("Left Right Up Arrow")]
        msoShapeLeftRightUpArrow = 40,
        [BaseName("Bent Arrow")]
        msoShapeBentArrow = 41,
        [BaseName("UTurn Arrow")]
        msoShapeUTurnArrow = 42,
        [BaseName("Left Up Arrow")]
        msoShapeLeftUpArrow = 43,
        [BaseName("Bent Up Arrow")]
        msoShapeBentUpArrow = 44,
        [BaseName("Curved Right Arrow")]
        msoShapeCurvedRightArrow = 45,
        [BaseName("Curved Left Arrow")]
        msoShapeCurvedLeftArrow = 46,
        [BaseName("Curved Up Arrow")]
        msoShapeCurvedUpArrow = 47,
        [BaseName("Curved Down Arrow")]
        msoShapeCurvedDownArrow = 48,
        [BaseName("Striped Right Arrow")]
        msoShapeStripedRightArrow = 49,
        [BaseName("Notched Right Arrow")]
        msoShapeNotchedRightArrow = 50,
        [BaseName("Pentagon")]
        msoShapePentagon = 51,
        [BaseName("Chevron")]
        msoShapeChevron = 52,
        [BaseName("Right Arrow Callout")]
        msoShapeRightArrowCallout = 53,
        [BaseName("Left Arrow Callout")]
        msoShapeLeftArrowCallout = 54,
        [BaseName("Up Arrow Callout")]
        msoShapeUpArrowCallout = 55,
        [BaseName("Down Arrow Callout")]
        msoShapeDownArrowCallout = 56,
        [BaseName("Left Right Arrow Callout")]
        msoShapeLeftRightArrowCallout = 57,
        [BaseName("Up Down Arrow Callout")]
        msoShapeUpDownArrowCallout = 58,
        [BaseName("Quad Arrow Callout")]
        msoShapeQuadArrowCallout = 59,
        [BaseName("Circular Arrow")]
        msoShapeCircularArrow = 60,
        [BaseName("Process Flowchart")]
        msoShapeFlowchartProcess = 61,
        [BaseName("Alternate Process Flowchart")]
        msoShapeFlowchartAlternateProcess = 62,
        [BaseName("Decision Flowchart")]
        msoShapeFlowchartDecision = 63,
        [BaseName("Data Flowchart")]
        msoShapeFlowchartData = 64,
        [BaseName("Predefined Process Flowchart")]
        msoShapeFlowchartPredefinedProcess = 65,
        [BaseName("Internal Storage Flowchart")]
        msoShapeFlowchartInternalStorage = 66,
        [BaseName("Document Flowchart")]
        msoShapeFlowchartDocument = 67,
        [BaseName("Multidocument Flowchart")]
        msoShapeFlowchartMultidocument = 68,
        [BaseName("Terminator Flowchart")]
        msoShapeFlowchartTerminator = 69,
        [BaseName("Preparation Flowchart")]
        msoShapeFlowchartPreparation = 70,
        [BaseName("Manual Input Flowchart")]
        msoShapeFlowchartManualInput = 71,
        [BaseName("Manual Operation Flowchart")]
        msoShapeFlowchartManualOperation = 72,
        [BaseName("Connector Flowchart")]
        msoShapeFlowchartConnector = 73,
        [BaseName("Offpage Connector Flowchart")]
        msoShapeFlowchartOffpageConnector = 74,
        [BaseName("Card Flowchart")]
        msoShapeFlowchartCard = 75,
        [BaseName("Punched Tape Flowchart")]
        msoShapeFlowchartPunchedTape = 76,
        [BaseName("Summing Junction Flowchart")]
        msoShapeFlowchartSummingJunction = 77,
        [BaseName("Or Flowchart")]
        msoShapeFlowchartOr = 78,
        [BaseName("Collate Flowchart")]
        msoShapeFlowchartCollate = 79,
        [BaseName("Sort Flowchart")]
        msoShapeFlowchartSort = 80,
        [BaseName("Extract Flowchart")]
        msoShapeFlowchartExtract = 81,
        [BaseName("Merge Flowchart")]
        msoShapeFlowchartMerge = 82,
        [BaseName("Stored Data Flowchart")]
        msoShapeFlowchartStoredData = 83,
        [BaseName("Delay Flowchart")]
        msoShapeFlowchartDelay = 84,
        [BaseName("Sequential Access Storage Flowchart")]
        msoShapeFlowchartSequentialAccessStorage = 85,
        [BaseName("Magnetic Disk Flowchart")]
        msoShapeFlowchartMagneticDisk = 86,
        [BaseName("Direct Access Storage Flowchart")]
        msoShapeFlowchartDirectAccessStorage = 87,
        [BaseName("Display Flowchart")]
        msoShapeFlowchartDisplay = 88,
        /// <summary>
        /// Explosion1 and Explosion2 share one label; only their values, 89 and 90, tell them
        /// apart.
        /// </summary>
        [BaseName("Explosion")]
        msoShapeExplosion1 = 89,
        [BaseName("Explosion")]
        msoShapeExplosion2 = 90,
        [BaseName("Four Pointed Star")]
        msoShape4pointStar = 91,
        [BaseName("Fived Pointed Star")]
        msoShape5pointStar = 92,
        [BaseName("Eight Pointed Star")]
        msoShape8pointStar = 93,
        [BaseName("Sixteen Pointed Star")]
        msoShape16pointStar = 94,
        [BaseName("Twenty-Four Pointed Star")]
        msoShape24pointStar = 95,
        [BaseName("Thirty-Two Pointed Star")]
        msoShape32pointStar = 96,
        [BaseName("Up Ribbon")]
        msoShapeUpRibbon = 97,
        [BaseName("Down Ribbon")]
        msoShapeDownRibbon = 98,
        [BaseName("Curved Up Ribbon")]
        msoShapeCurvedUpRibbon = 99,
        [BaseName("Curved Down Ribbon")]
        msoShapeCurvedDownRibbon = 100,
        [BaseName("Vertical Scroll")]
        msoShapeVerticalScroll = 101,
        [BaseName("Horizontal Scroll")]
        msoShapeHorizontalScroll = 102,
        [BaseName("Wave")]
        msoShapeWave = 103,
        [BaseName("Double Wave")]
        msoShapeDoubleWave = 104,
        [BaseName("Rectangular Callout")]
        msoShapeRectangularCallout = 105,
        [BaseName("Rounded Rectangular Callout")]
        msoShapeRoundedRectangularCallout = 106,
        [BaseName("Oval Callout")]
        msoShapeOvalCallout = 107,
        [BaseName("Cloud Callout")]
        msoShapeCloudCallout = 108,
        /// <summary>
        /// Sixteen members, 109 through 124, all carry the Line Callout label: callouts one to four
        /// plain (109-112), with accent bar (113-116), with no border (117-120) and with border and
        /// accent bar (121-124). Code that needs the exact variant has to use the enum value,
        /// because the label drops it.
        /// </summary>
        [BaseName("Line Callout")]
        msoShapeLineCallout1 = 109,
        [BaseName("Line Callout")]
        msoShapeLineCallout2 = 110,
        [BaseName("Line Callout")]
        msoShapeLineCallout3 = 111,
        [BaseName("Line Callout")]
        msoShapeLineCallout4 = 112,
        [BaseName("Line Callout")]
        msoShapeLineCallout1AccentBar = 113,
        [BaseName("Line Callout")]
        msoShapeLineCallout2AccentBar = 114,
        [BaseName("Line Callout")]
        msoShapeLineCallout3AccentBar = 115,
        [BaseName("Line Callout")]
        msoShapeLineCallout4AccentBar = 116,
        [BaseName("Line Callout")]
        msoShapeLineCallout1NoBorder = 117,
        [BaseName("Line Callout")]
        msoShapeLineCallout2NoBorder = 118,
        [BaseName("Line Callout")]
        msoShapeLineCallout3NoBorder = 119,
        [BaseName("Line Callout")]
        msoShapeLineCallout4NoBorder = 120,
        [BaseName("Line Callout")]
        msoShapeLineCallout1BorderandAccentBar = 121,
        [BaseName("Line Callout")]
        msoShapeLineCallout2BorderandAccentBar = 122,
        [BaseName("Line Callout")]
        msoShapeLineCallout3BorderandAccentBar = 123,
        [BaseName("Line Callout")]
        msoShapeLineCallout4BorderandAccentBar = 124,
        [BaseName("Custom Action Button")]
        msoShapeActionButtonCustom = 125,
        [BaseName("Home Action Button")]
        msoShapeActionButtonHome = 126,
        [BaseName("Help Action Button")]
        msoShapeActionButtonHelp = 127,
        [BaseName("Information Action Button")]
        msoShapeActionButtonInformation = 128,
        [BaseName("Back or Previous Action Button")]
        msoShapeActionButtonBackorPrevious = 129,
        [BaseName("Forward or Next Action Button")]
        msoShapeActionButtonForwardorNext = 130,
        [BaseName("Beginning Action Button")]
        msoShapeActionButtonBeginning = 131,
        [BaseName("End Action Button")]
        msoShapeActionButtonEnd = 132,
        [BaseName("Return Action Button")]
        msoShapeActionButtonReturn = 133,
        [BaseName("Document Action Button")]
        msoShapeActionButtonDocument = 134,
        [BaseName("Sound Action Button")]
        msoShapeActionButtonSound = 135,
        [BaseName("Movie Action Button")]
        msoShapeActionButtonMovie = 136,
        [BaseName("Balloon")]
        msoShapeBalloon = 137,
        /// <summary>
        /// Value 138 is a member like the others, so a range test over 1..183 includes it along
        /// with the real shape kinds.
        /// </summary>
        [BaseName("Not Primitive")]
        msoShapeNotPrimitive = 138,
        [BaseName("Offline Storage Flowchart")]
        msoShapeFlowchartOfflineStorage = 139,
        [BaseName("Left Right Ribbon")]
        msoShapeLeftRightRibbon = 140,
        [BaseName("Diagonal Stripe")]
        msoShapeDiagonalStripe = 141,
        [BaseName("Pie")]
        msoShapePie = 142,
        [BaseName("NonIsosceles Trapezoid")]
        msoShapeNonIsoscelesTrapezoid = 143,
        [BaseName("Decagon")]
        msoShapeDecagon = 144,
        [BaseName("Heptagon")]
        msoShapeHeptagon = 145,
        [BaseName("Dodecagon")]
        msoShapeDodecagon = 146,
        [BaseName("Six Pointed Star")]
        msoShape6pointStar = 147,
        [BaseName("Seven Pointed Star")]
        msoShape7pointStar = 148,
        [BaseName("Ten Pointed Star")]
        msoShape10pointStar = 149,
        [BaseName("Twelve Pointed Star")]
        msoShape12pointStar = 150,
        /// <summary>
        /// Values 151 to 154 reuse the Rounded Rectangle label already on value 5, including the
        /// snip-and-round variant at 154, so five members share that label.
        /// </summary>
        [BaseName("Rounded Rectangle")]
        msoShapeRound1Rectangle = 151,
        [BaseName("Rounded Rectangle")]
        msoShapeRound2SameRectangle = 152,
        [BaseName("Rounded Rectangle")]
        msoShapeRound2DiagRectangle = 153,
        [BaseName("Rounded Rectangle")]
        msoShapeSnipRoundRectangle = 154,
        /// <summary>
        /// Values 155, 156 and 157 share the Snipped Rectangle label and differ only in value.
        /// </summary>
        [BaseName("Snipped Rectangle")]
        msoShapeSnip1Rectangle = 155,
        [BaseName("Snipped Rectangle")]
        msoShapeSnip2SameRectangle = 156,
        [BaseName("Snipped Rectangle")]
        msoShapeSnip2DiagRectangle = 157,
        [BaseName("Frame")]
        msoShapeFrame = 158,
        [BaseName("Half Frame")]
        msoShapeHalfFrame = 159,
        [BaseName("Tear")]
        msoShapeTear = 160,
        [BaseName("Chord")]
        msoShapeChord = 161,
        [BaseName("Corner")]
        msoShapeCorner = 162,
        [BaseName("Plus Symbol")]
        msoShapeMathPlus = 163,
        [BaseName("Minus Symbol")]
        msoShapeMathMinus = 164,
        [BaseName("Multiply Symbol")]
        msoShapeMathMultiply = 165,
        [BaseName("Divide Symbol")]
        msoShapeMathDivide = 166,
        [BaseName("Equal Symbol")]
        msoShapeMathEqual = 167,
        [BaseName("Not Equal Symbol")]
        msoShapeMathNotEqual = 168,
        [BaseName("Corner Tabs")]
        msoShapeCornerTabs = 169,
        [BaseName("Square Tabs")]
        msoShapeSquareTabs = 170,
        [BaseName("Plaque Tabs")]
        msoShapePlaqueTabs = 171,
        [BaseName("Six-Toothed Gear")]
        msoShapeGear6 = 172,
        [BaseName("Nine-Toothe Gear")]
        msoShapeGear9 = 173,
        [BaseName("Funnel")]
        msoShapeFunnel = 174,
        [BaseName("Pie Wedge")]
        msoShapePieWedge = 175,
        [BaseName("Left Circular Arrow")]
        msoShapeLeftCircularArrow = 176,
        [BaseName("Left Right Circular Arrow")]
        msoShapeLeftRightCircularArrow = 177,
        [BaseName("Swoosh Arrow")]
        msoShapeSwooshArrow = 178,
        [BaseName("Cloud")]
        msoShapeCloud = 179,
        /// <summary>
        /// Values 180, 181 and 182 all carry the Chart label; the X, Star and Plus variants are
        /// distinguishable only by value.
        /// </summary>
        [BaseName("Chart")]
        msoShapeChartX = 180,
        [BaseName("Chart")]
        msoShapeChartStar = 181,
        [BaseName("Chart")]
        msoShapeChartPlus = 182,
        /// <summary>
        /// 183 is the highest value and the last member, with no trailing comma, so adding a member
        /// after it needs a comma here first.
        /// </summary>
        [BaseName("Line Inverse")]
        msoShapeLineInverse = 183
    }
    /// <summary>
    /// Auto-size modes. Unlike most enums here it names 0, so a field that is never assigned reads
    /// as msoAutoSizeNone instead of an unnamed value.
    /// </summary>
    public enum MsoAutoSize
    {
        msoAutoSizeMixed = -2,
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1,
        msoAutoSizeTextToFitShape = 2
    }
    /// <summary>
    /// Named values start at 1, so 0 has no name: default(MsoBaselineAlignment) prints as "0" and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    public enum MsoBaselineAlignment
    {
        msoBaselineAlignMixed = -2,
        msoBaselineAlignBaseline = 1,
        msoBaselineAlignTop = 2,
        msoBaselineAlignCenter = 3,
        msoBaselineAlignFarEast50 = 4,
        msoBaselineAlignAuto = 5
    }
    /// <summary>
    /// Names 0 as msoBulletNone, so an unset field of this type means no bullet. The trailing comma
    /// after msoBulletPicture is legal C# and adds no member.
    /// </summary>
    public enum MsoBulletType
    {
        msoBulletMixed = -2,
        msoBulletNone = 0,
        msoBulletUnnumbered = 1,
        msoBulletNumbered = 2,
        msoBulletPicture = 3,
    }
    /// <summary>
    /// The angles 30, 45, 60 and 90 appear only in the names; their values are 2 to 5, so the
    /// integer must not be used as degrees. For example msoCalloutAngle45 is 3, not 45. Automatic
    /// is 1 and there is no member for 0.
    /// </summary>
    public enum MsoCalloutAngleType
    {
        msoCalloutAngleMixed = -2,
        msoCalloutAngleAutomatic = 1,
        msoCalloutAngle30 = 2,
        msoCalloutAngle45 = 3,
        msoCalloutAngle60 = 4,
        msoCalloutAngle90 = 5
    }
    /// <summary>
    /// Drop positions run 1 to 4 with Custom at 1 ahead of the fixed Top, Center and Bottom
    /// positions; 0 has no member.
    /// </summary>
    public enum MsoCalloutDropType
    {
        msoCalloutDropMixed = -2,
        msoCalloutDropCustom = 1,
        msoCalloutDropTop = 2,
        msoCalloutDropCenter = 3,
        msoCalloutDropBottom = 4
    }
    /// <summary>
    /// msoCalloutOne to msoCalloutFour take the values 1 to 4, so here the value matches the number
    /// in the name; 0 has no member.
    /// </summary>
    public enum MsoCalloutType
    {
        msoCalloutMixed = -2,
        msoCalloutOne = 1,
        msoCalloutTwo = 2,
        msoCalloutThree = 3,
        msoCalloutFour = 4
    }
    /// <summary>
    /// Fill kinds run 1 to 6 with no 0 member, so a default-initialized field of this type names no
    /// fill kind at all.
    /// </summary>
    public enum MsoFillType
    {
        msoFillMixed = -2,
        msoFillSolid = 1,
        msoFillPatterned = 2,
        msoFillGradient = 3,
        msoFillTextured = 4,
        msoFillBackground = 5,
        msoFillPicture = 6
    }
    /// <summary>
    /// Values 1 and 2 happen to match the color counts in their names, but 3 and 4 are preset and
    /// multi-color styles, so the value is not a color count in general.
    /// </summary>
    public enum MsoGradientColorType
    {
        msoGradientColorMixed = -2,
        msoGradientOneColor = 1,
        msoGradientTwoColors = 2,
        msoGradientPresetColors = 3,
        msoGradientMultiColor = 4
    }
    /// <summary>
    /// Gradient directions run 1 to 7 with no gaps and no 0 member.
    /// </summary>
    public enum MsoGradientStyle
    {
        msoGradientMixed = -2,
        msoGradientHorizontal = 1,
        msoGradientVertical = 2,
        msoGradientDiagonalUp = 3,
        msoGradientDiagonalDown = 4,
        msoGradientFromCorner = 5,
        msoGradientFromTitle = 6,
        msoGradientFromCenter = 7
    }
    /// <summary>
    /// Only two positions are named besides Mixed, None at 1 and Center at 2; any other integer, 0
    /// included, is still accepted by a cast but matches no name.
    /// </summary>
    public enum MsoHorizontalAnchor
    {
        msoHorizontalAnchorMixed = -2,
        msoAnchorNone = 1,
        msoAnchorCenter = 2
    }
    /// <summary>
    /// Values follow the Windows locale identifier layout: the low 10 bits hold the primary
    /// language and the bits above hold the sublanguage. For example 1033 is 0x0409 and 2057 is
    /// 0x0809, both primary language 9 with sublanguages 1 and 2. Several values have two names,
    /// and the numbers have gaps, so not every integer in the range is named.
    /// </summary>
    public enum MsoLanguageID
    {
        /// <summary>
        /// Mixed at -2 and None at 0 lie below the locale range; every other member is 1024 or
        /// larger.
        /// </summary>
        msoLanguageIDMixed = -2,
        msoLanguageIDNone = 0,
        /// <summary>
        /// 1024 is 0x0400, primary language 0 with sublanguage 1, which sits just below the first
        /// real language at 1025.
        /// </summary>
        msoLanguageIDNoProofing = 1024,
        msoLanguageIDArabic = 1025,
        msoLanguageIDBulgarian = 1026,
        msoLanguageIDCatalan = 1027,
        msoLanguageIDTraditionalChinese = 1028,
        msoLanguageIDCzech = 1029,
        msoLanguageIDDanish = 1030,
        msoLanguageIDGerman = 1031,
        msoLanguageIDGreek = 1032,
        /// <summary>
        /// 1033 is 0x0409, primary 9, sublanguage 1; EnglishUK (2057, 0x0809) and EnglishAUS (3081,
        /// 0x0C09) share primary 9 and differ only in sublanguage 2 and 3.
        /// </summary>
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDSpanish = 1034,
        msoLanguageIDFinnish = 1035,
        msoLanguageIDFrench = 1036,
        msoLanguageIDHebrew = 1037,
        msoLanguageIDHungarian = 1038,
        msoLanguageIDIcelandic = 1039,
        msoLanguageIDItalian = 1040,
        msoLanguageIDJapanese = 1041,
        msoLanguageIDKorean = 1042,
        msoLanguageIDDutch = 1043,
        msoLanguageIDNorwegianBokmol = 1044,
        msoLanguageIDPolish = 1045,
        msoLanguageIDBrazilianPortuguese = 1046,
        msoLanguageIDRhaetoRomanic = 1047,
        msoLanguageIDRomanian = 1048,
        msoLanguageIDRussian = 1049,
        msoLanguageIDCroatian = 1050,
        msoLanguageIDSlovak = 1051,
        msoLanguageIDAlbanian = 1052,
        msoLanguageIDSwedish = 1053,
        msoLanguageIDThai = 1054,
        msoLanguageIDTurkish = 1055,
        msoLanguageIDUrdu = 1056,
        msoLanguageIDIndonesian = 1057,
        msoLanguageIDUkrainian = 1058,
        msoLanguageIDByelorussian = 1059,
        msoLanguageIDSlovenian = 1060,
        msoLanguageIDEstonian = 1061,
        msoLanguageIDLatvian = 1062,
        msoLanguageIDLithuanian = 1063,
        msoLanguageIDTajik = 1064,
        msoLanguageIDFarsi = 1065,
        msoLanguageIDVietnamese = 1066,
        msoLanguageIDArmenian = 1067,
        msoLanguageIDAzeriLatin = 1068,
        msoLanguageIDBasque = 1069,
        msoLanguageIDSorbian = 1070,
        /// <summary>
        /// Two names share 1071. C# allows such aliases, and turning 1071 back into text with
        /// ToString or Enum.GetName returns one of them with no documented choice, so a round trip
        /// through the name can change the spelling; comparisons by value are unaffected.
        /// </summary>
        msoLanguageIDMacedonianFYROM = 1071,
        msoLanguageIDMacedonian = 1071,
        /// <summary>
        /// Sesotho and Sutu are aliases for 1072, with the same effect on name lookups as the pair
        /// at 1071.
        /// </summary>
        msoLanguageIDSesotho = 1072,
        msoLanguageIDSutu = 1072,
        msoLanguageIDTsonga = 1073,
        msoLanguageIDTswana = 1074,
        msoLanguageIDVenda = 1075,
        msoLanguageIDXhosa = 1076,
        msoLanguageIDZulu = 1077,
        msoLanguageIDAfrikaans = 1078,
        msoLanguageIDGeorgian = 1079,
        msoLanguageIDFaeroese = 1080,
        msoLanguageIDHindi = 1081,
        msoLanguageIDMaltese = 1082,
        msoLanguageIDSamiLappish = 1083,
        msoLanguageIDGaelicScotland = 1084,
        msoLanguageIDYiddish = 1085,
        msoLanguageIDMalaysian = 1086,
        msoLanguageIDKazakh = 1087,
        /// <summary>
        /// Kirghiz and Kyrgyz both map to 1088, so either spelling parses to the same value and
        /// only one comes back from ToString.
        /// </summary>
        msoLanguageIDKirghiz = 1088,
        msoLanguageIDKyrgyz = 1088,
        msoLanguageIDSwahili = 1089,
        msoLanguageIDTurkmen = 1090,
        msoLanguageIDUzbekLatin = 1091,
        msoLanguageIDTatar = 1092,
        msoLanguageIDBengali = 1093,
        msoLanguageIDPunjabi = 1094,
        msoLanguageIDGujarati = 1095,
        msoLanguageIDOriya = 1096,
        msoLanguageIDTamil = 1097,
        msoLanguageIDTelugu = 1098,
        msoLanguageIDKannada = 1099,
        msoLanguageIDMalayalam = 1100,
        msoLanguageIDAssamese = 1101,
        msoLanguageIDMarathi = 1102,
        msoLanguageIDSanskrit = 1103,
        msoLanguageIDMongolian = 1104,
        msoLanguageIDTibetan = 1105,
        msoLanguageIDWelsh = 1106,
        msoLanguageIDKhmer = 1107,
        msoLanguageIDLao = 1108,
        msoLanguageIDBurmese = 1109,
        msoLanguageIDGalician = 1110,
        msoLanguageIDKonkani = 1111,
        msoLanguageIDManipuri = 1112,
        msoLanguageIDSindhi = 1113,
        msoLanguageIDSyriac = 1114,
        msoLanguageIDSinhalese = 1115,
        msoLanguageIDCherokee = 1116,
        msoLanguageIDInuktitut = 1117,
        msoLanguageIDAmharic = 1118,
        msoLanguageIDTamazight = 1119,
        msoLanguageIDKashmiri = 1120,
        msoLanguageIDNepali = 1121,
        msoLanguageIDFrisianNetherlands = 1122,
        msoLanguageIDPashto = 1123,
        msoLanguageIDFilipino = 1124,
        msoLanguageIDDivehi = 1125,
        msoLanguageIDEdo = 1126,
        msoLanguageIDFulfulde = 1127,
        msoLanguageIDHausa = 1128,
        msoLanguageIDIbibio = 1129,
        msoLanguageIDYoruba = 1130,
        msoLanguageIDQuechuaBolivia = 1131,
        msoLanguageIDSepedi = 1132,
        /// <summary>
        /// The values jump from 1132 to 1136, and later from 1144 to 1153; integers in those gaps
        /// still cast to MsoLanguageID but are not defined members.
        /// </summary>
        msoLanguageIDIgbo = 1136,
        msoLanguageIDKanuri = 1137,
        msoLanguageIDOromo = 1138,
        msoLanguageIDTigrignaEthiopic = 1139,
        msoLanguageIDGuarani = 1140,
        msoLanguageIDHawaiian = 1141,
        msoLanguageIDLatin = 1142,
        msoLanguageIDSomali = 1143,
        msoLanguageIDYi = 1144,
        msoLanguageIDMaori = 1153,
        /// <summary>
        /// From here on the values carry a sublanguage above the low 10 bits: 2049 is 0x0801,
        /// primary 1 as for Arabic at 1025 (0x0401), with sublanguage 2.
        /// </summary>
        msoLanguageIDArabicIraq = 2049,
        /// <summary>
        /// 2052 is 0x0804, the same primary language 4 as TraditionalChinese at 1028 (0x0404),
        /// differing only in sublanguage.
        /// </summary>
        msoLanguageIDSimplifiedChinese = 2052,
        msoLanguageIDSwissGerman = 2055,
        msoLanguageIDEnglishUK = 2057,
        msoLanguageIDMexicanSpanish = 2058,
        msoLanguageIDBelgianFrench = 2060,
        msoLanguageIDSwissItalian = 2064,
        msoLanguageIDBelgianDutch = 2067,
        msoLanguageIDNorwegianNynorsk = 2068,
        msoLanguageIDPortuguese = 2070,
        msoLanguageIDRomanianMoldova = 2072,
        msoLanguageIDRussianMoldova = 2073,
        msoLanguageIDSerbianLatin = 2074,
        msoLanguageIDSwedishFinland = 2077,
        msoLanguageIDAzeriCyrillic = 2092,
        msoLanguageIDGaelicIreland = 2108,
        msoLanguageIDMalayBruneiDarussalam = 2110,
        msoLanguageIDUzbekCyrillic = 2115,
        msoLanguageIDDzongkhaBhutan = 2129,
        msoLanguageIDSindhiPakistan = 2137,
        msoLanguageIDTamazightLatin = 2143,
        msoLanguageIDKashmiriDevanagari = 2144,
        msoLanguageIDQuechuaEcuador = 2155,
        msoLanguageIDTigrignaEritrea = 2163,
        msoLanguageIDArabicEgypt = 3073,
        msoLanguageIDChineseHongKongSAR = 3076,
        msoLanguageIDGermanAustria = 3079,
        msoLanguageIDEnglishAUS = 3081,
        /// <summary>
        /// 3082 is 0x0C0A, primary 10 like Spanish at 1034 (0x040A), sublanguage 3.
        /// </summary>
        msoLanguageIDSpanishModernSort = 3082,
        msoLanguageIDFrenchCanadian = 3084,
        msoLanguageIDSerbianCyrillic = 3098,
        msoLanguageIDQuechuaPeru = 3179,
        msoLanguageIDArabicLibya = 4097,
        msoLanguageIDChineseSingapore = 4100,
        msoLanguageIDGermanLuxembourg = 4103,
        msoLanguageIDEnglishCanadian = 4105,
        msoLanguageIDSpanishGuatemala = 4106,
        msoLanguageIDSwissFrench = 4108,
        msoLanguageIDBosnian = 4122,
        msoLanguageIDArabicAlgeria = 5121,
        msoLanguageIDChineseMacaoSAR = 5124,
        msoLanguageIDGermanLiechtenstein = 5127,
        msoLanguageIDEnglishNewZealand = 5129,
        msoLanguageIDSpanishCostaRica = 5130,
        msoLanguageIDFrenchLuxembourg = 5132,
        msoLanguageIDBosnianBosniaHerzegovinaLatin = 5146,
        msoLanguageIDArabicMorocco = 6145,
        msoLanguageIDEnglishIreland = 6153,
        msoLanguageIDSpanishPanama = 6154,
        msoLanguageIDFrenchMonaco = 6156,
        msoLanguageIDSerbianBosniaHerzegovinaLatin = 6170,
        msoLanguageIDArabicTunisia = 7169,
        msoLanguageIDEnglishSouthAfrica = 7177,
        msoLanguageIDSpanishDominicanRepublic = 7178,
        msoLanguageIDFrenchWestIndies = 7180,
        msoLanguageIDSerbianBosniaHerzegovinaCyrillic = 7194,
        msoLanguageIDArabicOman = 8193,
        msoLanguageIDEnglishJamaica = 8201,
        msoLanguageIDSpanishVenezuela = 8202,
        msoLanguageIDFrenchReunion = 8204,
        msoLanguageIDBosnianBosniaHerzegovinaCyrillic = 8218,
        msoLanguageIDArabicYemen = 9217,
        msoLanguageIDEnglishCaribbean = 9225,
        msoLanguageIDSpanishColombia = 9226,
        /// <summary>
        /// FrenchCongoDRC and FrenchZaire are aliases for 9228, so converting 9228 to text returns
        /// only one of these two names.
        /// </summary>
        msoLanguageIDFrenchCongoDRC = 9228,
        msoLanguageIDFrenchZaire = 9228,
        msoLanguageIDArabicSyria = 10241,
        msoLanguageIDEnglishBelize = 10249,
        msoLanguageIDSpanishPeru = 10250,
        msoLanguageIDFrenchSenegal = 10252,
        msoLanguageIDArabicJordan = 11265,
        msoLanguageIDEnglishTrinidadTobago = 11273,
        msoLanguageIDSpanishArgentina = 11274,
        msoLanguageIDFrenchCameroon = 11276,
        msoLanguageIDArabicLebanon = 12289,
        msoLanguageIDEnglishZimbabwe = 12297,
        msoLanguageIDSpanishEcuador = 12298,
        msoLanguageIDFrenchCotedIvoire = 12300,
        msoLanguageIDArabicKuwait = 13313,
        msoLanguageIDEnglishPhilippines = 13321,
        msoLanguageIDSpanishChile = 13322,
        msoLanguageIDFrenchMali = 13324,
        msoLanguageIDArabicUAE = 14337,
        msoLanguageIDEnglishIndonesia = 14345,
        msoLanguageIDSpanishUruguay = 14346,
        msoLanguageIDFrenchMorocco = 14348,
        msoLanguageIDArabicBahrain = 15361,
        msoLanguageIDSpanishParaguay = 15370,
        msoLanguageIDFrenchHaiti = 15372,
        msoLanguageIDArabicQatar = 16385,
        msoLanguageIDSpanishBolivia = 16394,
        msoLanguageIDSpanishElSalvador = 17418,
        msoLanguageIDSpanishHonduras = 18442,
        msoLanguageIDSpanishNicaragua = 19466,
        /// <summary>
        /// 20490 is the largest value, 0x500A: primary 10 as for Spanish at 1034, sublanguage 20.
        /// It fits in the default int backing type.
        /// </summary>
        msoLanguageIDSpanishPuertoRico = 20490
    }
}
