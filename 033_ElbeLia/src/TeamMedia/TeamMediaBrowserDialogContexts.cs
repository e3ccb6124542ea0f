/*
 * Purposes the team media browser dialog opens for: managing, or inserting one or several media,
 * images or videos.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.TeamMedia
{
    public enum TeamMediaBrowserDialogContexts
    {
        Manage,
        InsertMultipleMedia,
        InsertMultipleImages,
        InsertMultipleVideos,
        InsertSingleImage,
        InsertSingleVideo
    }
}
