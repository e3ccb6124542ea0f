/*
 * Media codes declared out of numeric order: other 1, sound 2, movie 3, mixed -2.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum ppMediaType
{
    ppMediaTypeMixed = -2,

    ppMediaTypeMovie = 3,

    ppMediaTypeOther = 1,

    ppMediaTypeSound = 2,
}
