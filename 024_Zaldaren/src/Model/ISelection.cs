/*
 * Holds a current item of type T that can be read and replaced.
 */
namespace Zaldaren.Model;

public interface ISelection<T>
{
    T Current { get; set; }
}
