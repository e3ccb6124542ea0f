namespace Zaldaren.Design.UI
{
    /// <summary>
    /// The device the responsive preview shows the course on: the desktop, or a tablet or phone in
    /// one orientation. A command that leaves the device as it is gives none (null).
    /// </summary>
    public sealed class ResponsivePreviewDevice
    {
        public static readonly ResponsivePreviewDevice Desktop = new("Desktop");
        public static readonly ResponsivePreviewDevice TabletLandscape = new("TabletLandscape");
        public static readonly ResponsivePreviewDevice TabletPortrait = new("TabletPortrait");
        public static readonly ResponsivePreviewDevice PhoneLandscape = new("PhoneLandscape");
        public static readonly ResponsivePreviewDevice PhonePortrait = new("PhonePortrait");

        private ResponsivePreviewDevice(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
