namespace Dalretro.Audio;

/// <summary>
/// Keys for text metadata fields stored with a wave file.
/// </summary>
public enum WaveInfo
{
    ArchivalLocation,
    Artist,
    Commissioned,
    Comments,
    Copyright,
    CreationDate,
    Cropped,
    Dimensions,
    DotsPerInch,
    Engineer,
    Genre,
    Keywords,
    Lightness,
    Medium,
    Name,
    PaletteSetting,
    Product,
    Subject,
    Software,
    Sharpness,
    Source,
    SourceForm,
    Technician
}
