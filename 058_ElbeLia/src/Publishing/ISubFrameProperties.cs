/*
 * Gives a subframe's start time; SubFrame.SubFrame qualifies the type, which shares its
 * namespace's name.
 */
using ElbeLia.SubFrame;

namespace ElbeLia.Publishing;

public interface ISubFrameProperties
{
    int GetSubFrameStartTime(SubFrame.SubFrame subframe);
}
