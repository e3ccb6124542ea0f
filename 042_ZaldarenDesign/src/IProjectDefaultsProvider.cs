/*
 * Supplies the master slide used by default for content slides.
 */
namespace Zaldaren.Design
{
    public interface IProjectDefaultsProvider
    {
        public IMasterSlide DefaultContentMaster { get; }   
    }
}
