/*
 * Names simple modes with explicit values: None is 0, Web is 1 and Cdrom is 2.
 */
namespace Zaldaren.Audio.Design;

public enum SimpleMode
{
    None = 0,
    Web = 1,
    Cdrom = 2
}
