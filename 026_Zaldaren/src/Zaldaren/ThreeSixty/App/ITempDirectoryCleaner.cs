/*
 * Abstracts emptying the temporary directory, which the launcher requests during start.
 */
namespace Zaldaren.ThreeSixty.App
{
    internal interface ITempDirectoryCleaner
    {
        void Clean();
    }
}
