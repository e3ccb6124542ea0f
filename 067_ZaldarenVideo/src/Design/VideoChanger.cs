/*
 * Wraps a change-video callback as an IVideoChanger derived from
 * InfiniteLifetimeMarshalByRefObject. Change passes the path by reference, so the callback can
 * replace it and the caller sees the new path, and the callback's bool is returned.
 */
using Zaldaren.Video.Design.Interfaces;

namespace Zaldaren.Video.Design;

public sealed class VideoChanger : InfiniteLifetimeMarshalByRefObject, IVideoChanger
{
    #region Private Fields

    private readonly ChangeVideoHandler changeVideoHandler;

    #endregion Private Fields

    #region Public Constructors

    public VideoChanger(ChangeVideoHandler changeVideoHandler)
    {
        this.changeVideoHandler = changeVideoHandler;
    }

    #endregion Public Constructors

    #region Public Methods

    public bool Change(ref string sourceVideoFilePath)
    {
        return changeVideoHandler(ref sourceVideoFilePath);
    }

    #endregion Public Methods
}
