/*
 * Names where inserted audio goes: the current position is 0, the slide end 1 and the slide start
 * 2.
 */
namespace Zaldaren.Audio.Design;

public enum InsertFilePos
{
    CurrentPosition = 0,
    EndofSlide = 1,
    BeginningOfSlide = 2
}
