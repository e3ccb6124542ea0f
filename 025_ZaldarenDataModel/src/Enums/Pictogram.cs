/*
 * Declares the fixed set of pictograms as an enum whose explicit values run without gaps from 0 to
 * 221. Every member except Default, QuizReview and QuizReviewFilled carries a Pictogram attribute:
 * a PictogramGroup, an index within that group, and three more integers. Only Navigation, Help and
 * Feedback members get distinct indexes. Members of every other group pass 0 as the index.
 * Declaration follows value order, not group order, so Navigation, Feedback and Help members with
 * values 198 to 219 come after the Numbers block.
 */
using Zaldaren.DataModel.Attributes;
using LocalizableDescriptionAttribute = Zaldaren.Attributes.LocalizableDescriptionAttribute;
namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Names its type as a string in assembly-qualified form ("type, assembly"), so this assembly
    /// needs no compile-time reference to that one. The alias above decides which
    /// LocalizableDescriptionAttribute this name binds to, because alias lookup wins over types
    /// imported by the using directive.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.UI.PictogramInfo, Zaldaren.Design")]
    public enum Pictogram
    {
        /// <summary>
        /// Value 0 is also what default(Pictogram) and any unassigned Pictogram field hold. It has
        /// no Pictogram attribute, so code that reads that attribute finds none for it. Unlike
        /// None, it belongs to no group.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Unlike Default, None is a real Navigation entry. Its index 54 is the highest Navigation
        /// index in the enum.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 54, 0, 0, 0)]
        None = 1,

        /// <summary>
        /// Navigation indexes come in blocks of four per arrow style, in Left, Right, Up, Down
        /// order. Style 1 uses 1–4, style 2 uses 9–12, and so on, with 8 steps between styles. The
        /// four diagonal indexes of each style (5–8, 13–16, …) belong to the ArrowNW/NE/SW/SE
        /// members declared near the end.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 1, 0, 0, 0)]
        ArrowLeft1 = 2,

        [Pictogram(PictogramGroup.Navigation, 2, 0, 0, 0)]
        ArrowRight1 = 3,

        [Pictogram(PictogramGroup.Navigation, 3, 0, 0, 0)]
        ArrowUp1 = 4,

        [Pictogram(PictogramGroup.Navigation, 4, 0, 0, 0)]
        ArrowDown1 = 5,

        [Pictogram(PictogramGroup.Navigation, 9, 0, 0, 0)]
        ArrowLeft2 = 6,

        [Pictogram(PictogramGroup.Navigation, 10, 0, 0, 0)]
        ArrowRight2 = 7,

        [Pictogram(PictogramGroup.Navigation, 11, 0, 0, 0)]
        ArrowUp2 = 8,

        [Pictogram(PictogramGroup.Navigation, 12, 0, 0, 0)]
        ArrowDown2 = 9,

        /// <summary>
        /// Style 3 is the first to pass nonzero third or fourth arguments. Left and Up take -1,
        /// while Right and Down take +1, in the third argument for Left/Right and the fourth for
        /// Up/Down. Styles 1, 2 and 4 pass zeros there.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 17, -1, 0, 0)]
        ArrowLeft3 = 10,

        [Pictogram(PictogramGroup.Navigation, 18, 1, 0, 0)]
        ArrowRight3 = 11,

        [Pictogram(PictogramGroup.Navigation, 19, 0, -1, 0)]
        ArrowUp3 = 12,

        [Pictogram(PictogramGroup.Navigation, 20, 0, 1, 0)]
        ArrowDown3 = 13,

        [Pictogram(PictogramGroup.Navigation, 25, 0, 0, 0)]
        ArrowLeft4 = 14,

        [Pictogram(PictogramGroup.Navigation, 26, 0, 0, 0)]
        ArrowRight4 = 15,

        [Pictogram(PictogramGroup.Navigation, 27, 0, 0, 0)]
        ArrowUp4 = 16,

        [Pictogram(PictogramGroup.Navigation, 28, 0, 0, 0)]
        ArrowDown4 = 17,

        /// <summary>
        /// Style 5 follows the same sign pattern as style 3, with its indexes at 33–36.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 33, -1, 0, 0)]
        ArrowLeft5 = 18,

        /// <summary>
        /// This is the only member in the enum whose third argument is 2 rather than -1, 0 or 1.
        /// Keep it in mind if values of that argument are compared or tabulated.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 34, 2, 0, 0)]
        ArrowRight5 = 19,

        [Pictogram(PictogramGroup.Navigation, 35, 0, -1, 0)]
        ArrowUp5 = 20,

        [Pictogram(PictogramGroup.Navigation, 36, 0, 1, 0)]
        ArrowDown5 = 21,

        /// <summary>
        /// Navigation indexes jump from 36 to 41 here. No member uses 37–40, so a new Navigation
        /// entry can take one of those without clashing. The two MouseArrow members run in reverse,
        /// with MouseArrow2 at index 41 and MouseArrow1 at 42.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 41, 1, 0, 0)]
        MouseArrow2 = 22,

        [Pictogram(PictogramGroup.Navigation, 42, 1, 0, 0)]
        MouseArrow1 = 23,

        [Pictogram(PictogramGroup.Navigation, 43, 0, 0, 0)]
        Arrows3 = 24,

        [Pictogram(PictogramGroup.Navigation, 44, 0, 0, 0)]
        Arrows2 = 25,

        [Pictogram(PictogramGroup.Navigation, 45, 0, 0, 0)]
        Arrows1 = 26,

        [Pictogram(PictogramGroup.Navigation, 46, 0, 0, 0)]
        Home = 27,

        [Pictogram(PictogramGroup.Navigation, 47, 0, 0, 0)]
        Trashcan = 28,

        [Pictogram(PictogramGroup.Navigation, 48, 0, 0, 0)]
        Power = 29,

        [Pictogram(PictogramGroup.Navigation, 49, 0, 0, 0)]
        List = 30,

        /// <summary>
        /// The Help group starts at index 1, with 1–15 each used once; index 4 belongs to
        /// Information4 near the end. Enum value and index order differ here: Information3 has the
        /// lowest value but index 3, so sorting by value does not give index order.
        /// </summary>
        [Pictogram(PictogramGroup.Help, 3, 0, 0, 0)]
        Information3 = 31,

        [Pictogram(PictogramGroup.Help, 1, 0, 0, 0)]
        Information1 = 32,

        [Pictogram(PictogramGroup.Help, 2, 0, 0, 0)]
        Information2 = 33,

        [Pictogram(PictogramGroup.Help, 5, 0, 0, 0)]
        QuestionMark1 = 34,

        [Pictogram(PictogramGroup.Help, 6, 0, 0, 0)]
        QuestionMark2 = 35,

        /// <summary>
        /// Caution is the only Help member with a nonzero fourth argument (-1).
        /// </summary>
        [Pictogram(PictogramGroup.Help, 7, 0, -1, 0)]
        Caution = 36,

        [Pictogram(PictogramGroup.Help, 8, 0, 0, 0)]
        LifePreserver = 37,

        /// <summary>
        /// Pin2, Flag1 and Flag2 pass 1 as the third argument, while Pin1 passes 0. Numbered pairs
        /// are therefore not interchangeable apart from their index.
        /// </summary>
        [Pictogram(PictogramGroup.Help, 9, 1, 0, 0)]
        Pin2 = 38,

        [Pictogram(PictogramGroup.Help, 10, 0, 0, 0)]
        Pin1 = 39,

        [Pictogram(PictogramGroup.Help, 11, 1, 0, 0)]
        Flag1 = 40,

        [Pictogram(PictogramGroup.Help, 12, 1, 0, 0)]
        Flag2 = 41,

        [Pictogram(PictogramGroup.Help, 13, 0, 0, 0)]
        Map = 42,

        [Pictogram(PictogramGroup.Help, 14, 0, 0, 0)]
        Compass = 43,

        [Pictogram(PictogramGroup.Help, 15, 0, 0, 0)]
        CrossRoads = 44,

        /// <summary>
        /// Every Office member passes identical arguments (group, then four zeros). The attribute
        /// alone cannot tell them apart; only the enum member itself does.
        /// </summary>
        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        DocumentWhite = 45,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        DocumentBlack = 46,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        DocumentWhiteLines = 47,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Notes3 = 48,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Notes2 = 49,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Notes1 = 50,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Inbox = 51,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        FolderLine = 52,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        FolderSolid = 53,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        FileCabinet = 54,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Box = 55,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        BookTabs = 56,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Notebook = 57,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Book4 = 58,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Book3 = 59,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Book2 = 60,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Book1 = 61,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Books = 62,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Check6 = 63,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Newspaper = 64,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Pencil2 = 65,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Pencil1 = 66,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Pen = 67,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Clock = 68,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Gavel = 69,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Briefcase = 70,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        CoffeeCup = 71,

        [Pictogram(PictogramGroup.Office, 0, 0, 0, 0)]
        Calculator = 72,

        /// <summary>
        /// Media members all pass index 0. Rewind, FastForward and PlayRight1 are the only ones
        /// here with a nonzero third argument.
        /// </summary>
        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Monitor = 73,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Laptop = 74,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Television = 75,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        PlayRight3 = 76,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        PlayRight4 = 77,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        PlayRight2 = 78,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Image = 79,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Camera = 80,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        VideoCamera = 81,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        FilmStrip = 82,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        MobilePhone2 = 83,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        iPod = 84,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        MobilePhone1 = 85,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Phone2 = 86,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Phone1 = 87,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        PhoneRinging = 88,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        VolumeOff = 89,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        VolumeFull = 90,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Megaphone = 91,

        /// <summary>
        /// Rewind passes -1 and FastForward +1 in the third argument, matching the Left/Right signs
        /// used by the Navigation arrows.
        /// </summary>
        [Pictogram(PictogramGroup.Media, 0, -1, 0, 0)]
        Rewind = 92,

        [Pictogram(PictogramGroup.Media, 0, 1, 0, 0)]
        FastForward = 93,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Pause = 94,

        /// <summary>
        /// PlayRight1 passes +1 like FastForward. PlayRight2, PlayRight3 and PlayRight4 pass 0, and
        /// their values are not in numeric order.
        /// </summary>
        [Pictogram(PictogramGroup.Media, 0, 1, 0, 0)]
        PlayRight1 = 95,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Stop = 96,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Record = 97,

        [Pictogram(PictogramGroup.Media, 0, 0, 0, 0)]
        Refresh = 98,

        /// <summary>
        /// The Tools group passes all zeros, like Office, so its members are distinguished only by
        /// enum value.
        /// </summary>
        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Tools = 99,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Settings2 = 100,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Settings1 = 101,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Link = 102,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Paperclip = 103,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Lightbulb = 104,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Search = 105,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Key = 106,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Keys = 107,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Lock = 108,

        [Pictogram(PictogramGroup.Tools, 0, 0, 0, 0)]
        Unlock = 109,

        /// <summary>
        /// Feedback indexes start at 0, not 1 as in Help, and run to 22 with each used once. Index
        /// 6 belongs to XSymbol2, declared near the end.
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 0, 0, 0, 0)]
        Check1 = 110,

        [Pictogram(PictogramGroup.Feedback, 1, 0, 0, 0)]
        Check2 = 111,

        [Pictogram(PictogramGroup.Feedback, 2, 0, 0, 0)]
        Check3 = 112,

        /// <summary>
        /// Check5 has index 3 and Check4 has index 4, so the number in the name does not give the
        /// index order.
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 3, 0, 0, 0)]
        Check5 = 113,

        [Pictogram(PictogramGroup.Feedback, 4, 0, 0, 0)]
        Check4 = 114,

        /// <summary>
        /// X takes index 5. XSymbol2 at index 6 is declared much later, so indexes 5–7 are not next
        /// to each other in the source.
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 5, 0, 0, 0)]
        X = 115,

        [Pictogram(PictogramGroup.Feedback, 7, 0, 0, 0)]
        XCircle = 116,

        [Pictogram(PictogramGroup.Feedback, 8, 0, 0, 0)]
        XOctagonEmpty = 117,

        [Pictogram(PictogramGroup.Feedback, 9, 0, 0, 0)]
        XOctagon = 118,

        [Pictogram(PictogramGroup.Feedback, 10, 0, 0, 0)]
        MinusCircle = 119,

        [Pictogram(PictogramGroup.Feedback, 11, 0, 0, 0)]
        XNo = 120,

        [Pictogram(PictogramGroup.Feedback, 12, 0, 0, 0)]
        ThumbsUp2 = 121,

        [Pictogram(PictogramGroup.Feedback, 13, 0, 0, 0)]
        ThumbsDown2 = 122,

        [Pictogram(PictogramGroup.Feedback, 14, 0, 0, 0)]
        ThumbsUp1 = 123,

        [Pictogram(PictogramGroup.Feedback, 15, 0, 0, 0)]
        ThumbsDown1 = 124,

        [Pictogram(PictogramGroup.Feedback, 16, 0, 0, 0)]
        Plus = 125,

        [Pictogram(PictogramGroup.Feedback, 17, 0, 0, 0)]
        Minus = 126,

        [Pictogram(PictogramGroup.Feedback, 18, 0, 0, 0)]
        Star1 = 127,

        [Pictogram(PictogramGroup.Feedback, 19, 0, 0, 0)]
        Star2 = 128,

        [Pictogram(PictogramGroup.Feedback, 20, 0, 0, 0)]
        Star3 = 129,

        [Pictogram(PictogramGroup.Feedback, 21, 0, 0, 0)]
        Heart1 = 130,

        [Pictogram(PictogramGroup.Feedback, 22, 0, 0, 0)]
        Heart2 = 131,

        /// <summary>
        /// Social members all pass zeros. User4 is absent from the sequence, and the SpeechBubble
        /// numbers are not declared in order, so names cannot be used to compute values.
        /// </summary>
        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        User1 = 132,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        User2 = 133,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        User3 = 134,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        User5 = 135,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        SpeechBubble5 = 136,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        SpeechBubble3 = 137,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        SpeechBubble1 = 138,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        SpeechBubble2 = 139,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        SpeechBubble4 = 140,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        ThoughtCloud = 141,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Cloud = 142,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Quote1 = 143,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Quote2 = 144,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Twitter1 = 145,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Facebook = 146,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Twitter2 = 147,

        [Pictogram(PictogramGroup.Social, 0, 0, 0, 0)]
        Google = 148,

        /// <summary>
        /// Industry passes all zeros, so two members here share identical attribute arguments with
        /// each other and with every zero-argument member of other groups except for the group
        /// itself.
        /// </summary>
        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Car = 149,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Truck2 = 150,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Truck1 = 151,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Plane = 152,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Shield1 = 153,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Shield2 = 154,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        ShoppingCart = 155,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Tag = 156,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        CreditCard = 157,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Dollar = 158,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Medic = 159,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Pill = 160,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        VideoGame = 161,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Asterisk = 162,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Handicap = 163,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Thermometer = 164,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        RadioActive = 165,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        LightningBolt = 166,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Factory = 167,

        [Pictogram(PictogramGroup.Industry, 0, 0, 0, 0)]
        Globe = 168,

        /// <summary>
        /// Charts members are declared as Graph1, 2, 5, 6, 3, 8, 7, 4, 9. The name's number
        /// therefore does not predict the enum value. For example, Graph3 is 173, not 171.
        /// </summary>
        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph1 = 169,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph2 = 170,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph5 = 171,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph6 = 172,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph3 = 173,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph8 = 174,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph7 = 175,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph4 = 176,

        [Pictogram(PictogramGroup.Charts, 0, 0, 0, 0)]
        Graph9 = 177,

        /// <summary>
        /// NumberN has value 177 + N, from Number1 = 178 to Number20 = 197, all with zero attribute
        /// arguments. Code mapping a count to a member can rely on that offset only while these
        /// values stay contiguous.
        /// </summary>
        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number1 = 178,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number2 = 179,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number3 = 180,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number4 = 181,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number5 = 182,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number6 = 183,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number7 = 184,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number8 = 185,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number9 = 186,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number10 = 187,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number11 = 188,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number12 = 189,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number13 = 190,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number14 = 191,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number15 = 192,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number16 = 193,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number17 = 194,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number18 = 195,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number19 = 196,

        [Pictogram(PictogramGroup.Numbers, 0, 0, 0, 0)]
        Number20 = 197,

        /// <summary>
        /// Only the sixteen diagonal Navigation members pass 45 as the last argument; every other
        /// attributed member passes 0. Their indexes fill the gaps left by the straight arrows:
        /// 5–8, 13–16, 21–24 and 29–32.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 5, 0, 0, 45)]
        ArrowNW1 = 198,

        [Pictogram(PictogramGroup.Navigation, 6, 0, 0, 45)]
        ArrowNE1 = 199,

        [Pictogram(PictogramGroup.Navigation, 7, 0, 0, 45)]
        ArrowSW1 = 200,

        [Pictogram(PictogramGroup.Navigation, 8, 0, 0, 45)]
        ArrowSE1 = 201,

        [Pictogram(PictogramGroup.Navigation, 13, 0, 0, 45)]
        ArrowNW2 = 202,

        [Pictogram(PictogramGroup.Navigation, 14, 0, 0, 45)]
        ArrowNE2 = 203,

        [Pictogram(PictogramGroup.Navigation, 15, 0, 0, 45)]
        ArrowSW2 = 204,

        [Pictogram(PictogramGroup.Navigation, 16, 0, 0, 45)]
        ArrowSE2 = 205,

        /// <summary>
        /// The diagonal style-3 arrows pass nonzero values in both the third and fourth arguments.
        /// The signs combine the straight ones: NW is (-1, -1), NE (1, -1), SW (-1, 1) and SE (1,
        /// 1).
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 21, -1, -1, 45)]
        ArrowNW3 = 206,

        [Pictogram(PictogramGroup.Navigation, 22, 1, -1, 45)]
        ArrowNE3 = 207,

        [Pictogram(PictogramGroup.Navigation, 23, -1, 1, 45)]
        ArrowSW3 = 208,

        [Pictogram(PictogramGroup.Navigation, 24, 1, 1, 45)]
        ArrowSE3 = 209,

        /// <summary>
        /// Style-4 diagonals pass zeros in the third and fourth arguments, like the straight
        /// style-4 arrows. No diagonal members exist for style 5.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 29, 0, 0, 45)]
        ArrowNW4 = 210,

        [Pictogram(PictogramGroup.Navigation, 30, 0, 0, 45)]
        ArrowNE4 = 211,

        [Pictogram(PictogramGroup.Navigation, 31, 0, 0, 45)]
        ArrowSW4 = 212,

        [Pictogram(PictogramGroup.Navigation, 32, 0, 0, 45)]
        ArrowSE4 = 213,

        /// <summary>
        /// The chevrons take Navigation indexes 50–53, after List at 49 and before None at 54. That
        /// completes the upper Navigation range from 41 to 54.
        /// </summary>
        [Pictogram(PictogramGroup.Navigation, 50, 0, 0, 0)]
        LeftChevron = 214,

        [Pictogram(PictogramGroup.Navigation, 51, 0, 0, 0)]
        RightChevron = 215,

        [Pictogram(PictogramGroup.Navigation, 52, 0, 0, 0)]
        UpChevron = 216,

        [Pictogram(PictogramGroup.Navigation, 53, 0, 0, 0)]
        DownChevron = 217,

        /// <summary>
        /// XSymbol2 fills Feedback index 6, between X (5) and XCircle (7). Its enum value, though,
        /// sits after every Navigation member.
        /// </summary>
        [Pictogram(PictogramGroup.Feedback, 6, 0, 0, 0)]
        XSymbol2 = 218,

        /// <summary>
        /// Information4 fills Help index 4, between Information3 (3) and QuestionMark1 (5). With
        /// it, Help indexes 1–15 are each used exactly once.
        /// </summary>
        [Pictogram(PictogramGroup.Help, 4, 0, 0, 0)]
        Information4 = 219,

        /// <summary>
        /// The quiz review icons of the player's review buttons; they are not in the pictogram
        /// galleries.
        /// </summary>
        QuizReview = 220,

        /// <summary>
        /// Like QuizReview and Default, this has no Pictogram attribute, so code that reads that
        /// attribute gets nothing for it. At 221 it is the highest value. Adding a member after it
        /// needs a comma here and the next free number, 222.
        /// </summary>
        QuizReviewFilled = 221
    }
}
