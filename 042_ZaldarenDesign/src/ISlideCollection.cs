/*
 * Thread-safe list of slides that knows its project and a settable scene.
 */
namespace Zaldaren.Design;

public interface ISlideCollection : 
    Zaldaren.Collections.Generic.IThreadSafeList
{
    IProject Project { get; }
    IScene Scene { get; set; }
}
