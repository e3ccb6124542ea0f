namespace Zaldaren.Net.Sockets
{
    /// <summary>
    /// The three-digit FTP reply codes (RFC 959) that the client checks.
    /// </summary>
    public enum FTPResponseCode
    {
        DataConnectionAlreadyOpen = 125,
        OpeningData = 150,
        CommandOK = 200,
        CommandExtraneous = 202,
        ClosingData = 226,
        EnteringPassiveMode = 227,
        LoggedInProceed = 230,
        FileActionCompleted = 250,
        PathnameCreated = 257,
        SendPasswordCommand = 331,
        SendUserCommand = 220,
        ActionNotTakenFileUnavailable = 550,
    }
}
