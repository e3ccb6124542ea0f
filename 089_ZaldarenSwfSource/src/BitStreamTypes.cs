/*
 * Contracts for records that read or write themselves through bit streams.
 */
namespace Zaldaren.SwfSource
{
    public interface IBitStreamReadable
    {
        void Read(BitStreamReader reader);
    }

    public interface IBitStreamWriteable
    {
        void Write(BitStreamWriter writer);
    }
}
