/*
 * Chooses overwrite or insert for a write, with explicit values 0 and 1.
 */
namespace Dalretro.Audio;

public enum WriteMode
{
    Overwrite = 0,
    Insert = 1
}
