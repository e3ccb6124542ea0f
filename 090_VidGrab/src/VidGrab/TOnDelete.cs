namespace VidGrab
{
    /// <summary>
    /// Specifies use of special folder names in the recycle bin
    /// </summary>
    public enum TOnDelete
    {
        /// <summary>
        /// Does not use special folder names
        /// </summary>
        od_NormalDeletion,   
        /// <summary>
        /// It uses "History" folder to contain previously recycled files.
        /// </summary>
        od_UseHistoryFolder, 
        /// <summary>
        /// It uses "Trash" folder to contain previously recycled files. 
        /// </summary>
        od_UseTrashFolder,  
        /// <summary>
        /// It uses "RedundantFiles" folder to contain previously recycled files.
        /// </summary>
        od_UseRedundantFilesFolder,
        /// <summary>
        /// It uses "BadFiles" folder to contain previously recycled files.
        /// </summary>
        od_UseBadFilesFolder
    };
}
