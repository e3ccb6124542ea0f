using System;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The members of PictureBrightness have no explicit values, so each one's number is its
    /// position: Default is 0, Custom is 1, Lighter40 is 2, and so on up to Darker40 at 10.
    /// Inserting or reordering members shifts every later number.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureBrightness
    {
        /// <summary>
        /// int.MaxValue lies far outside the -40 to 40 steps used below. It keeps Default apart
        /// from Normal, whose level is 0.
        /// </summary>
        [PictureBrightness(int.MaxValue)]
        Default,
        /// <summary>
        /// Custom is the only brightness member without a PictureBrightness attribute.
        /// </summary>
        Custom,
        [PictureBrightness(40)]
        Lighter40,
        [PictureBrightness(30)]
        Lighter30,
        [PictureBrightness(20)]
        Lighter20,
        [PictureBrightness(10)]
        Lighter10,
        /// <summary>
        /// Normal carries level 0. Lighter levels are positive and darker levels are negative, in
        /// steps of 10.
        /// </summary>
        [PictureBrightness(0)]
        Normal,
        [PictureBrightness(-10)]
        Darker10,
        [PictureBrightness(-20)]
        Darker20,
        [PictureBrightness(-30)]
        Darker30,
        [PictureBrightness(-40)]
        Darker40
    }

    /// <summary>
    /// Every Pictogram member has an explicit value, so a member's number does not depend on where
    /// it is declared. Values are not in declaration order, and new members have taken the next
    /// free number (198 to 220) rather than a slot near related icons. Keep existing numbers
    /// unchanged and give any new member an unused value.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.UI.PictogramInfo, Zaldaren.Design")]
    public enum Pictogram
    {
        /// <summary>
        /// Default (0) is the only pictogram without a Pictogram attribute, so it belongs to no
        /// group.
        /// </summary>
        Default = 0,

        [Pictogram(PictogramGroup.Navigation, 1)]
        ArrowLeft1 = 2,
        [Pictogram(PictogramGroup.Navigation, 2)]
        ArrowRight1 = 3,
        [Pictogram(PictogramGroup.Navigation, 3)]
        ArrowUp1 = 4,
        [Pictogram(PictogramGroup.Navigation, 4)]
        ArrowDown1 = 5,
        /// <summary>
        /// The diagonal arrows pass 45 as the last argument. Their cardinal counterparts leave it
        /// out.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 5, 0, 0, 45)]
        ArrowNW1 = 198,
        [Pictogram(PictogramGroup.Navigation, 6, 0, 0, 45)]
        ArrowNE1 = 199,
        [Pictogram(PictogramGroup.Navigation, 7, 0, 0, 45)]
        ArrowSW1 = 200,
        [Pictogram(PictogramGroup.Navigation, 8, 0, 0, 45)]
        ArrowSE1 = 201,
        [Pictogram(PictogramGroup.Navigation, 9)]
        ArrowLeft2 = 6,
        [Pictogram(PictogramGroup.Navigation, 10)]
        ArrowRight2 = 7,
        [Pictogram(PictogramGroup.Navigation, 11)]
        ArrowUp2 = 8,
        [Pictogram(PictogramGroup.Navigation, 12)]
        ArrowDown2 = 9,
        [Pictogram(PictogramGroup.Navigation, 13, 0, 0, 45)]
        ArrowNW2 = 202,
        [Pictogram(PictogramGroup.Navigation, 14, 0, 0, 45)]
        ArrowNE2 = 203,
        [Pictogram(PictogramGroup.Navigation, 15, 0, 0, 45)]
        ArrowSW2 = 204,
        [Pictogram(PictogramGroup.Navigation, 16, 0, 0, 45)]
        ArrowSE2 = 205,
        /// <summary>
        /// In this set, the third and fourth arguments take -1, 0, 1 or 2 and follow each arrow's
        /// direction. Left is -1 on the third, Up is -1 on the fourth, and a diagonal sets both.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 17, -1)]
        ArrowLeft3 = 10,
        [Pictogram(PictogramGroup.Navigation, 18, 1)]
        ArrowRight3 = 11,
        [Pictogram(PictogramGroup.Navigation, 19, 0, -1)]
        ArrowUp3 = 12,
        [Pictogram(PictogramGroup.Navigation, 20, 0, 1)]
        ArrowDown3 = 13,
        [Pictogram(PictogramGroup.Navigation, 21, -1, -1, 45)]
        ArrowNW3 = 206,
        [Pictogram(PictogramGroup.Navigation, 22, 1, -1, 45)]
        ArrowNE3 = 207,
        [Pictogram(PictogramGroup.Navigation, 23, -1, 1, 45)]
        ArrowSW3 = 208,
        [Pictogram(PictogramGroup.Navigation, 24, 1, 1, 45)]
        ArrowSE3 = 209,
        [Pictogram(PictogramGroup.Navigation, 25)]
        ArrowLeft4 = 14,
        [Pictogram(PictogramGroup.Navigation, 26)]
        ArrowRight4 = 15,
        [Pictogram(PictogramGroup.Navigation, 27)]
        ArrowUp4 = 16,
        [Pictogram(PictogramGroup.Navigation, 28)]
        ArrowDown4 = 17,
        [Pictogram(PictogramGroup.Navigation, 29, 0, 0, 45)]
        ArrowNW4 = 210,
        [Pictogram(PictogramGroup.Navigation, 30, 0, 0, 45)]
        ArrowNE4 = 211,
        [Pictogram(PictogramGroup.Navigation, 31, 0, 0, 45)]
        ArrowSW4 = 212,
        [Pictogram(PictogramGroup.Navigation, 32, 0, 0, 45)]
        ArrowSE4 = 213,
        [Pictogram(PictogramGroup.Navigation, 33, -1)]
        ArrowLeft5 = 18,
        /// <summary>
        /// ArrowRight5 uses 2 on the third argument, where ArrowLeft5 uses -1. This set is not
        /// symmetric.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 34, 2)]
        ArrowRight5 = 19,
        [Pictogram(PictogramGroup.Navigation, 35, 0, -1)]
        ArrowUp5 = 20,
        [Pictogram(PictogramGroup.Navigation, 36, 0, 1)]
        ArrowDown5 = 21,
        /// <summary>
        /// The second argument in Navigation jumps from 36 to 41. The values 37 to 40 are not used.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 41, 1)]
        MouseArrow2 = 22,
        [Pictogram(PictogramGroup.Navigation, 42, 1)]
        MouseArrow1 = 23,
        [Pictogram(PictogramGroup.Navigation, 43)]
        Arrows3 = 24,
        [Pictogram(PictogramGroup.Navigation, 44)]
        Arrows2 = 25,
        [Pictogram(PictogramGroup.Navigation, 45)]
        Arrows1 = 26,
        [Pictogram(PictogramGroup.Navigation, 46)]
        Home = 27,
        [Pictogram(PictogramGroup.Navigation, 47)]
        Trashcan = 28,
        [Pictogram(PictogramGroup.Navigation, 48)]
        Power = 29,
        [Pictogram(PictogramGroup.Navigation, 49)]
        List = 30,
        [Pictogram(PictogramGroup.Navigation, 50)]
        LeftChevron = 214,
        [Pictogram(PictogramGroup.Navigation, 51)]
        RightChevron = 215,
        [Pictogram(PictogramGroup.Navigation, 52)]
        UpChevron = 216,
        [Pictogram(PictogramGroup.Navigation, 53)]
        DownChevron = 217,
        /// <summary>
        /// None has value 1 but is listed last in Navigation with second argument 54. It is a real
        /// group member, unlike Default.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 54)]
        None = 1,
        /// <summary>
        /// In Help, the second arguments do not follow declaration order. Information1,
        /// Information2, Information3 and Information4 (added later as 219) take 1 to 4, and the
        /// other Help members continue from 5.
        /// </summary>
        [Pictogram(PictogramGroup.Help, 3)]
        Information3 = 31,
        [Pictogram(PictogramGroup.Help, 1)]
        Information1 = 32,
        [Pictogram(PictogramGroup.Help, 2)]
        Information2 = 33,
        [Pictogram(PictogramGroup.Help, 5)]
        QuestionMark1 = 34,
        [Pictogram(PictogramGroup.Help, 6)]
        QuestionMark2 = 35,
        [Pictogram(PictogramGroup.Help, 7, 0, -1)]
        Caution = 36,
        [Pictogram(PictogramGroup.Help, 8)]
        LifePreserver = 37,
        /// <summary>
        /// The explicit trailing 0 here gives the same last argument as the members that omit it.
        /// </summary>
        [Pictogram(PictogramGroup.Help, 9, 1, 0, 0)]
        Pin2 = 38,
        [Pictogram(PictogramGroup.Help, 10)]
        Pin1 = 39,
        [Pictogram(PictogramGroup.Help, 11, 1)]
        Flag1 = 40,
        [Pictogram(PictogramGroup.Help, 12, 1)]
        Flag2 = 41,
        [Pictogram(PictogramGroup.Help, 13)]
        Map = 42,
        [Pictogram(PictogramGroup.Help, 14)]
        Compass = 43,
        [Pictogram(PictogramGroup.Help, 15)]
        CrossRoads = 44,
        [Pictogram(PictogramGroup.Help, 4)]
        Information4 = 219,
        /// <summary>
        /// In Office, and in most of the groups after it, every member passes 0 as the second
        /// argument, so that value does not tell members apart.
        /// </summary>
        [Pictogram(PictogramGroup.Office, 0)]
        DocumentWhite = 45,
        [Pictogram(PictogramGroup.Office, 0)]
        DocumentBlack = 46,
        [Pictogram(PictogramGroup.Office, 0)]
        DocumentWhiteLines = 47,
        [Pictogram(PictogramGroup.Office, 0)]
        Notes3 = 48,
        [Pictogram(PictogramGroup.Office, 0)]
        Notes2 = 49,
        [Pictogram(PictogramGroup.Office, 0)]
        Notes1 = 50,
        [Pictogram(PictogramGroup.Office, 0)]
        Inbox = 51,
        [Pictogram(PictogramGroup.Office, 0)]
        FolderLine = 52,
        [Pictogram(PictogramGroup.Office, 0)]
        FolderSolid = 53,
        [Pictogram(PictogramGroup.Office, 0)]
        FileCabinet = 54,
        [Pictogram(PictogramGroup.Office, 0)]
        Box = 55,
        [Pictogram(PictogramGroup.Office, 0)]
        BookTabs = 56,
        [Pictogram(PictogramGroup.Office, 0)]
        Notebook = 57,
        [Pictogram(PictogramGroup.Office, 0)]
        Book4 = 58,
        [Pictogram(PictogramGroup.Office, 0)]
        Book3 = 59,
        [Pictogram(PictogramGroup.Office, 0)]
        Book2 = 60,
        [Pictogram(PictogramGroup.Office, 0)]
        Book1 = 61,
        [Pictogram(PictogramGroup.Office, 0)]
        Books = 62,
        [Pictogram(PictogramGroup.Office, 0)]
        Check6 = 63,
        [Pictogram(PictogramGroup.Office, 0)]
        Newspaper = 64,
        [Pictogram(PictogramGroup.Office, 0)]
        Pencil2 = 65,
        [Pictogram(PictogramGroup.Office, 0)]
        Pencil1 = 66,
        [Pictogram(PictogramGroup.Office, 0)]
        Pen = 67,
        [Pictogram(PictogramGroup.Office, 0)]
        Clock = 68,
        [Pictogram(PictogramGroup.Office, 0)]
        Gavel = 69,
        [Pictogram(PictogramGroup.Office, 0)]
        Briefcase = 70,
        [Pictogram(PictogramGroup.Office, 0)]
        CoffeeCup = 71,
        [Pictogram(PictogramGroup.Office, 0)]
        Calculator = 72,
        [Pictogram(PictogramGroup.Media, 0)]
        Monitor = 73,
        [Pictogram(PictogramGroup.Media, 0)]
        Laptop = 74,
        [Pictogram(PictogramGroup.Media, 0)]
        Television = 75,
        [Pictogram(PictogramGroup.Media, 0)]
        PlayRight3 = 76,
        [Pictogram(PictogramGroup.Media, 0)]
        PlayRight4 = 77,
        [Pictogram(PictogramGroup.Media, 0)]
        PlayRight2 = 78,
        [Pictogram(PictogramGroup.Media, 0)]
        Image = 79,
        [Pictogram(PictogramGroup.Media, 0)]
        Camera = 80,
        [Pictogram(PictogramGroup.Media, 0)]
        VideoCamera = 81,
        [Pictogram(PictogramGroup.Media, 0)]
        FilmStrip = 82,
        [Pictogram(PictogramGroup.Media, 0)]
        MobilePhone2 = 83,
        [Pictogram(PictogramGroup.Media, 0)]
        iPod = 84,
        [Pictogram(PictogramGroup.Media, 0)]
        MobilePhone1 = 85,
        [Pictogram(PictogramGroup.Media, 0)]
        Phone2 = 86,
        [Pictogram(PictogramGroup.Media, 0)]
        Phone1 = 87,
        [Pictogram(PictogramGroup.Media, 0)]
        PhoneRinging = 88,
        [Pictogram(PictogramGroup.Media, 0)]
        VolumeOff = 89,
        [Pictogram(PictogramGroup.Media, 0)]
        VolumeFull = 90,
        [Pictogram(PictogramGroup.Media, 0)]
        Megaphone = 91,
        [Pictogram(PictogramGroup.Media, 0, -1)]
        Rewind = 92,
        [Pictogram(PictogramGroup.Media, 0, 1)]
        FastForward = 93,
        [Pictogram(PictogramGroup.Media, 0)]
        Pause = 94,
        [Pictogram(PictogramGroup.Media, 0, 1)]
        PlayRight1 = 95,
        [Pictogram(PictogramGroup.Media, 0)]
        Stop = 96,
        [Pictogram(PictogramGroup.Media, 0)]
        Record = 97,
        [Pictogram(PictogramGroup.Media, 0)]
        Refresh = 98,
        [Pictogram(PictogramGroup.Tools, 0)]
        Tools = 99,
        [Pictogram(PictogramGroup.Tools, 0)]
        Settings2 = 100,
        [Pictogram(PictogramGroup.Tools, 0)]
        Settings1 = 101,
        [Pictogram(PictogramGroup.Tools, 0)]
        Link = 102,
        [Pictogram(PictogramGroup.Tools, 0)]
        Paperclip = 103,
        [Pictogram(PictogramGroup.Tools, 0)]
        Lightbulb = 104,
        [Pictogram(PictogramGroup.Tools, 0)]
        Search = 105,
        [Pictogram(PictogramGroup.Tools, 0)]
        Key = 106,
        [Pictogram(PictogramGroup.Tools, 0)]
        Keys = 107,
        [Pictogram(PictogramGroup.Tools, 0)]
        Lock = 108,
        [Pictogram(PictogramGroup.Tools, 0)]
        Unlock = 109,
        [Pictogram(PictogramGroup.Feedback, 0)]
        Check1 = 110,
        [Pictogram(PictogramGroup.Feedback, 1)]
        Check2 = 111,
        [Pictogram(PictogramGroup.Feedback, 2)]
        Check3 = 112,
        /// <summary>
        /// Check5 (113) takes 3 and Check4 (114) takes 4. The numbering follows these arguments,
        /// not the member names.
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 3)]
        Check5 = 113,
        [Pictogram(PictogramGroup.Feedback, 4)]
        Check4 = 114,
        [Pictogram(PictogramGroup.Feedback, 5)]
        X = 115,
        [Pictogram(PictogramGroup.Feedback, 7)]
        XCircle = 116,
        [Pictogram(PictogramGroup.Feedback, 8)]
        XOctagonEmpty = 117,
        [Pictogram(PictogramGroup.Feedback, 9)]
        XOctagon = 118,
        [Pictogram(PictogramGroup.Feedback, 10)]
        MinusCircle = 119,
        [Pictogram(PictogramGroup.Feedback, 11)]
        XNo = 120,
        [Pictogram(PictogramGroup.Feedback, 12)]
        ThumbsUp2 = 121,
        [Pictogram(PictogramGroup.Feedback, 13)]
        ThumbsDown2 = 122,
        [Pictogram(PictogramGroup.Feedback, 14)]
        ThumbsUp1 = 123,
        [Pictogram(PictogramGroup.Feedback, 15)]
        ThumbsDown1 = 124,
        [Pictogram(PictogramGroup.Feedback, 16)]
        Plus = 125,
        [Pictogram(PictogramGroup.Feedback, 17)]
        Minus = 126,
        [Pictogram(PictogramGroup.Feedback, 18)]
        Star1 = 127,
        [Pictogram(PictogramGroup.Feedback, 19)]
        Star2 = 128,
        [Pictogram(PictogramGroup.Feedback, 20)]
        Star3 = 129,
        [Pictogram(PictogramGroup.Feedback, 21)]
        Heart1 = 130,
        [Pictogram(PictogramGroup.Feedback, 22)]
        Heart2 = 131,
        /// <summary>
        /// XSymbol2 was added as 218 but takes 6 as its second argument. That places it between X
        /// (5) and XCircle (7).
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 6)]
        XSymbol2 = 218,
        [Pictogram(PictogramGroup.Social, 0)]
        User1 = 132,
        [Pictogram(PictogramGroup.Social, 0)]
        User2 = 133,
        [Pictogram(PictogramGroup.Social, 0)]
        User3 = 134,
        [Pictogram(PictogramGroup.Social, 0)]
        User5 = 135,
        [Pictogram(PictogramGroup.Social, 0)]
        SpeechBubble5 = 136,
        [Pictogram(PictogramGroup.Social, 0)]
        SpeechBubble3 = 137,
        [Pictogram(PictogramGroup.Social, 0)]
        SpeechBubble1 = 138,
        [Pictogram(PictogramGroup.Social, 0)]
        SpeechBubble2 = 139,
        [Pictogram(PictogramGroup.Social, 0)]
        SpeechBubble4 = 140,
        [Pictogram(PictogramGroup.Social, 0)]
        ThoughtCloud = 141,
        [Pictogram(PictogramGroup.Social, 0)]
        Cloud = 142,
        [Pictogram(PictogramGroup.Social, 0)]
        Quote1 = 143,
        [Pictogram(PictogramGroup.Social, 0)]
        Quote2 = 144,
        /// <summary>
        /// Twitter1 takes 0, while the four members after it take 146 to 149. The order among these
        /// four is Twitter2 146, XSocial 147, Facebook 148, Google 149.
        /// </summary>
        [Pictogram(PictogramGroup.Social, 0)]
        Twitter1 = 145,
        [Pictogram(PictogramGroup.Social, 148)]
        Facebook = 146,
        [Pictogram(PictogramGroup.Social, 146)]
        Twitter2 = 147,
        [Pictogram(PictogramGroup.Social, 149)]
        Google = 148,
        [Pictogram(PictogramGroup.Social, 147)]
        XSocial = 220,
        [Pictogram(PictogramGroup.Industry, 0)]
        Car = 149,
        [Pictogram(PictogramGroup.Industry, 0)]
        Truck2 = 150,
        [Pictogram(PictogramGroup.Industry, 0)]
        Truck1 = 151,
        [Pictogram(PictogramGroup.Industry, 0)]
        Plane = 152,
        [Pictogram(PictogramGroup.Industry, 0)]
        Shield1 = 153,
        [Pictogram(PictogramGroup.Industry, 0)]
        Shield2 = 154,
        [Pictogram(PictogramGroup.Industry, 0)]
        ShoppingCart = 155,
        [Pictogram(PictogramGroup.Industry, 0)]
        Tag = 156,
        [Pictogram(PictogramGroup.Industry, 0)]
        CreditCard = 157,
        [Pictogram(PictogramGroup.Industry, 0)]
        Dollar = 158,
        [Pictogram(PictogramGroup.Industry, 0)]
        Medic = 159,
        [Pictogram(PictogramGroup.Industry, 0)]
        Pill = 160,
        [Pictogram(PictogramGroup.Industry, 0)]
        VideoGame = 161,
        [Pictogram(PictogramGroup.Industry, 0)]
        Asterisk = 162,
        [Pictogram(PictogramGroup.Industry, 0)]
        Handicap = 163,
        [Pictogram(PictogramGroup.Industry, 0)]
        Thermometer = 164,
        [Pictogram(PictogramGroup.Industry, 0)]
        RadioActive = 165,
        [Pictogram(PictogramGroup.Industry, 0)]
        LightningBolt = 166,
        [Pictogram(PictogramGroup.Industry, 0)]
        Factory = 167,
        [Pictogram(PictogramGroup.Industry, 0)]
        Globe = 168,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph1 = 169,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph2 = 170,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph5 = 171,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph6 = 172,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph3 = 173,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph8 = 174,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph7 = 175,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph4 = 176,
        [Pictogram(PictogramGroup.Charts, 0)]
        Graph9 = 177,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number1 = 178,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number2 = 179,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number3 = 180,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number4 = 181,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number5 = 182,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number6 = 183,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number7 = 184,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number8 = 185,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number9 = 186,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number10 = 187,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number11 = 188,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number12 = 189,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number13 = 190,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number14 = 191,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number15 = 192,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number16 = 193,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number17 = 194,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number18 = 195,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number19 = 196,
        [Pictogram(PictogramGroup.Numbers, 0)]
        Number20 = 197,
        /// <summary>
        /// No icon on a see-through background; like Default, in no group.
        /// </summary>
        NoneTransparent = 221,
        /// <summary>
        /// The icons of the quiz review markers (Icon1, Icon2) and of markers from files that
        /// still name a marker type (Icon5); in no group, so no gallery shows them.
        /// </summary>
        Icon1 = 222,
        Icon2 = 223,
        Icon5 = 224
    }

    /// <summary>
    /// Left, Right and Text are single bits, so they can be combined. Default (0) means no bit is
    /// set, and a flag test against Default always succeeds.
    /// </summary>
    [Flags]
    public enum PictogramAlign
    {
        /// <summary>
        /// XmlSerializer reads and writes these short names instead of the member names. Renaming
        /// one changes how stored XML is read.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("def")]
        Default = 0,
        [System.Xml.Serialization.XmlEnum("l")]
        Left = 1 << 0,
        [System.Xml.Serialization.XmlEnum("r")]
        Right = 1 << 1,
        [System.Xml.Serialization.XmlEnum("text")]
        Text = 1 << 2,
        /// <summary>
        /// LeftText is 5 (Text 4 plus Left 1), and RightText is 6 (Text 4 plus Right 2).
        /// </summary>
        [System.Xml.Serialization.XmlEnum("leftText")]
        LeftText = Text | Left,
        [System.Xml.Serialization.XmlEnum("rightText")]
        RightText = Text | Right,
    }

    /// <summary>
    /// PictogramGroup members have implicit values 0 to 9 in declaration order, so Numbers is 3 and
    /// Media is 4. Reordering or inserting members changes the number of every later group.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.UI.PictogramGroupInfo, Zaldaren.Design")]
    public enum PictogramGroup
    {
        Navigation,
        Help,
        Office,
        /// <summary>
        /// Numbers is declared before Media here, although the Pictogram list places the number
        /// icons last.
        /// </summary>
        Numbers,
        Media,
        Tools,
        Feedback,
        Social,
        Industry,
        Charts,
        /// <summary>
        /// Facial pictograms are drawn without an image and get no heading in the pictogram
        /// gallery; no pictogram of this version is in this group.
        /// </summary>
        Facial
    }
}
