/*
 * Runs an FTP client session over raw sockets: a control socket carries commands and their
 * replies, and a passive-mode data socket is opened for each listing or upload. Every public
 * operation calls CheckLoginAsync first, which connects and logs in on demand, so callers need not
 * log in themselves. Each command goes through SendCommandAsync, ReadResponseAsync, ReadLineAsync
 * and ReceiveAsync, which leave the latest reply in the shared message, result and resultCode
 * fields for the caller to inspect. A receive that times out or is cancelled drops the whole
 * session, so the next command reconnects. Calls must be awaited one at a time, because they all
 * share these fields and sockets.
 */
using Serilog;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Net.Sockets
{
    /// <summary>
    /// Holds one control connection and at most one data connection at a time; the settable
    /// properties are read when the next login or command runs.
    /// </summary>
    public sealed class Ftp : IDisposable
    {
        /// <summary>
        /// The standard FTP control port; the constructor does not apply it, so callers pass it
        /// explicitly.
        /// </summary>
        public const int DefaultPort = 21;

        private const int BufferSize = 512;

        /// <summary>
        /// Receive buffer reused by every control-channel read; a read that fills all 512 bytes
        /// tells ReadLineAsync that more data may follow.
        /// </summary>
        private readonly byte[] buffer = new byte[BufferSize];

        /// <summary>
        /// Text of the reply line most recently chosen by ReadLineAsync; ChangeDirAsync reads the
        /// quoted path out of it after PWD.
        /// </summary>
        private string message;

        /// <summary>
        /// Full reply line including its three-digit code; error messages take Substring(4) to drop
        /// the code and the separator after it.
        /// </summary>
        private string result;

        private int bytes;

        private FTPResponseCode resultCode;

        private bool loggedIn;

        private Socket socket;

        /// <summary>
        /// Bytes received after the reply line that belong to the next reply; ReadLineAsync
        /// consumes them before reading the socket again, and CleanUp clears them with the
        /// connection.
        /// </summary>
        private string pendingReply = string.Empty;

        #region Member Variables
        private Socket dataSocket = null;
        /// <summary>
        /// Incremented for each data-connection attempt and decremented by CloseDataSocket.
        /// </summary>
        private int dataSockets = 0;

        private bool disposed = false;
        private readonly ILogger logger;

        public int Port { get; set; }

        public int TimeoutSeconds { get; set; }

        public string Server { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool Binary { get; set; }

        public string RemotePath { get; set; } = ".";

        #endregion

        #region Constructors
        public Ftp(string server, string username, string password, int timeoutSeconds, int port)
        {
            TimeoutSeconds = timeoutSeconds;
            Port = port;
            Server = server;
            Username = username;
            Password = password;
            logger = Serilog.Log.Logger.ForContext<Ftp>();
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public async Task SendModeAsync(bool binary, CancellationToken token)
        {
            if (binary)
            {
                await SendCommandAsync("TYPE I", token).ConfigureAwait(false);
            }
            else
            {
                await SendCommandAsync("TYPE A", token).ConfigureAwait(false);
            }
            CheckResult(FTPResponseCode.CommandOK);
            Binary = binary;
        }

        /// <summary>
        /// Login order: connect, expect the greeting that asks for a user, send USER, send PASS
        /// unless the server already reports the user as logged in, then change to RemotePath.
        /// </summary>
        public async Task LoginAsync(CancellationToken token)
        {
            if (loggedIn)
            {
                // Calling this while logged in sends QUIT and closes the old connection before
                // opening a new one.
                await CloseAsync(token).ConfigureAwait(false);
            }

            logger.Debug("Connecting to FTP server {Server}:{Port}", Server, Port);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPHostEntry hostEntry = await Dns.GetHostEntryAsync(Server).ConfigureAwait(false);
            IPEndPoint ep = null;
            Exception lastException = null;
            // Tries each resolved address in turn and stops at the first connection that succeeds;
            // ep stays non-null only on success.
            foreach (IPAddress address in hostEntry.AddressList.ToList())
            {
                try
                {
                    ep = new IPEndPoint(address, Port);
                    await socket.ConnectAsync(ep).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ep = null;
                    lastException = ex;
                    logger.Warning(ex, "Failed to connect to {Address}:{Port} for FTP server {Server}", address, Port, Server);
                    if (socket != null && socket.Connected)
                    {
                        socket.Close();
                    }

                    continue;
                }

                break;
            }

            // A null ep means every address failed; the last failure, if there was one, becomes
            // the inner exception.
            if (ep == null)
            {
                if (socket != null)
                {
                    socket.Close();
                    socket = null;
                }
                if (lastException != null)
                {
                    throw new FtpException("Could not connect to server.", lastException);
                }
                throw new FtpException("Could not connect to server.");
            }

            await ReadResponseAsync(token).ConfigureAwait(false);
            if (resultCode != FTPResponseCode.SendUserCommand)
            {
                await CloseAsync(token).ConfigureAwait(false);
                throw new FtpException("Unable to login to server.");
            }

            await SendCommandAsync("USER " + Username, token).ConfigureAwait(false);
            if (resultCode != FTPResponseCode.SendPasswordCommand && resultCode != FTPResponseCode.LoggedInProceed)
            {
                CleanUp();
                throw new FtpException("Unable to login to server.");
            }

            if (resultCode != FTPResponseCode.LoggedInProceed)
            {
                await SendCommandAsync("PASS " + Password, token).ConfigureAwait(false);
                if (resultCode != FTPResponseCode.LoggedInProceed
                    && resultCode != FTPResponseCode.CommandExtraneous)
                {
                    CleanUp();
                    throw new FtpException("Unable to login to server.");
                }
            }

            // loggedIn must be set before ChangeDirAsync, because that method calls
            // CheckLoginAsync and would otherwise start a second login.
            loggedIn = true;
            logger.Information("Logged in to FTP server {Server}:{Port}", Server, Port);
            // RemotePath defaults to "." and ChangeDirAsync ignores ".", so a first login sends no
            // CWD; after a successful change, RemotePath holds the server's absolute path.
            await ChangeDirAsync(RemotePath, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends QUIT only when a control socket exists; failures are logged, and CleanUp always
        /// runs, so afterwards the next command logs in again.
        /// </summary>
        public async Task CloseAsync(CancellationToken token)
        {
            logger.Debug("Closing FTP connection to {Server}:{Port}", Server, Port);
            try
            {
                if (socket != null)
                {
                    await SendCommandAsync("QUIT", token).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Best-effort close, but surface failures for diagnostics.
                logger.Warning(ex, "Suppressed exception during disconnect from FTP server {Server}:{Port}", Server, Port);
            }
            finally
            {
                CleanUp();
            }
        }

        /// <summary>
        /// Lists with the file name as the mask and reports true when any non-empty line contains
        /// the name as an ordinal substring.
        /// </summary>
        public async Task<bool> FileExistsAsync(string filename, CancellationToken token = default)
        {
            string[] lstFiles = await GetFilesAsync(filename, token).ConfigureAwait(false);
            return lstFiles.Any(f => !string.IsNullOrEmpty(f) && f.Contains(filename, StringComparison.Ordinal));
        }

        /// <summary>
        /// Returns the LIST output split into lines with carriage returns removed; the final
        /// element is empty when the output ends with a newline.
        /// </summary>
        public async Task<string[]> GetFilesAsync(string mask, CancellationToken token = default)
        {
            var localBytes = new byte[BufferSize];
            StringBuilder sbFileList = new StringBuilder();
            int iMilliSecondsPassed = 0;

            await CheckLoginAsync(token).ConfigureAwait(false);
            await CreateDataSocketAsync(token).ConfigureAwait(false);

            await SendCommandAsync("LIST " + mask, token).ConfigureAwait(false);

            // Only the two replies that mean the data connection is open let the listing proceed;
            // a "file unavailable" reply returns a single empty string instead of throwing.
            switch (resultCode)
            {
                case FTPResponseCode.DataConnectionAlreadyOpen:
                case FTPResponseCode.OpeningData:
                    break;
                case FTPResponseCode.ActionNotTakenFileUnavailable:
                    CloseDataSocket();
                    return new[] { "" };
                default:
                    CloseDataSocket();
                    throw new FtpException(result.Substring(4));
            }

            // Polls every 50 ms until data arrives or TimeoutSeconds elapses, then reads
            // regardless; with TimeoutSeconds 0 it gives up after the first 50 ms.
            while (dataSocket.Available < 1)
            {
                await Task.Delay(50, token).ConfigureAwait(false);
                iMilliSecondsPassed += 50;
                if (iMilliSecondsPassed > TimeoutSeconds * 1000)
                {
                    break;
                }
            }

            // Reading goes on until the server closes the data connection at the end of the
            // listing.
            int count;
            while ((count = await ReceiveAsync(dataSocket, localBytes, token).ConfigureAwait(false)) > 0)
            {
                sbFileList.Append(Encoding.ASCII.GetString(localBytes, 0, count));
            }

            CloseDataSocket();
            string filelist = sbFileList.ToString();

            string[] msg = filelist.Replace("\r", "").Split('\n');
            // Reads the transfer-complete reply from the control channel; it may already be in
            // pendingReply if it arrived with the earlier reply.
            await ReadResponseAsync(token).ConfigureAwait(false);

            if (filelist.Contains("No such file or directory"))
            {
                msg = new string[] { };
            }

            // The listing is discarded unless the server confirmed that the data connection closed
            // normally.
            if (resultCode != FTPResponseCode.ClosingData)
            {
                msg = new string[] { };
            }

            return msg;
        }

        /// <summary>
        /// Uploads into the current remote directory under the local file's name only, replacing an
        /// existing remote file by deleting it first.
        /// </summary>
        public async Task UploadAsync(string fileName, CancellationToken token)
        {
            try
            {
                logger.Information("Uploading file {FileName} to FTP server {Server}:{Port}", Path.GetFileName(fileName), Server, Port);
                await CheckLoginAsync(token).ConfigureAwait(false);
                if (await FileExistsAsync(Path.GetFileName(fileName), token).ConfigureAwait(false))
                {
                    await DeleteFileAsync(Path.GetFileName(fileName), token).ConfigureAwait(false);
                }
                using (var fs = File.OpenRead(fileName))
                {
                    // The passive data connection is opened before TYPE and STOR are sent, so the
                    // server has a connection ready when the transfer starts.
                    await CreateDataSocketAsync(token).ConfigureAwait(false);
                    await SendModeAsync(Binary, token).ConfigureAwait(false);

                    try
                    {
                        await SendCommandAsync("STOR " + Path.GetFileName(fileName), token).ConfigureAwait(false);
                        switch (resultCode)
                        {
                            case FTPResponseCode.DataConnectionAlreadyOpen:
                            case FTPResponseCode.OpeningData:
                                using (var networkStream = new NetworkStream(dataSocket))
                                {
                                    // Copies in 81,920-byte chunks (512 × 160). The NetworkStream
                                    // built from a socket does not own it, so the socket stays
                                    // open until CloseDataSocket.
                                    await fs.CopyToAsync(networkStream, BufferSize * 160, token).ConfigureAwait(false);
                                }
                                break;
                            default:
                                throw new FtpException(result.Substring(4));
                        }
                    }
                    finally
                    {
                        // Closing the data socket is what tells the server the file has ended; it
                        // runs even when STOR is refused.
                        CloseDataSocket();
                    }
                }

                // After the data connection closes, the server sends a final reply; either
                // "closing data connection" or "file action completed" counts as success.
                await ReadResponseAsync(token).ConfigureAwait(false);
                switch (resultCode)
                {
                    case FTPResponseCode.ClosingData:
                    case FTPResponseCode.FileActionCompleted:
                        return;
                    default:

                        throw new FtpException(result.Substring(4));

                }
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                logger.Error(ex, "FTP upload failed for {FileName} to {Server}:{Port}", Path.GetFileName(fileName), Server, Port);
                MessageBox.Show(ex.Message, "FTP Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends DELE and throws with the server's text unless the reply reports the file action as
        /// completed.
        /// </summary>
        public async Task DeleteFileAsync(string fileName, CancellationToken token)
        {
            logger.Debug("Deleting remote file {FileName} from FTP server {Server}:{Port}", fileName, Server, Port);
            await CheckLoginAsync(token).ConfigureAwait(false);
            await SendCommandAsync("DELE " + fileName, token).ConfigureAwait(false);
            if (resultCode != FTPResponseCode.FileActionCompleted)
            {
                throw new FtpException(result.Substring(4));
            }
        }

        /// <summary>
        /// Sends MKD for one directory level, relative to the current remote directory unless the
        /// name is absolute.
        /// </summary>
        public async Task MakeDirAsync(string dirName, bool failIfExists, CancellationToken token)
        {
            logger.Debug("Creating remote directory {DirName} on FTP server {Server}:{Port}", dirName, Server, Port);
            await CheckLoginAsync(token).ConfigureAwait(false);

            await SendCommandAsync("MKD " + dirName, token).ConfigureAwait(false);
            if (resultCode != FTPResponseCode.FileActionCompleted
                && resultCode != FTPResponseCode.PathnameCreated
                && resultCode != FTPResponseCode.ActionNotTakenFileUnavailable
                | failIfExists)
            {
                throw new FtpException("The folder '" + dirName + "' could not be created.");
            }
        }

        /// <summary>
        /// Creates a nested path one level at a time and returns to the starting directory. For
        /// "a/b" it sends MKD a, CWD a, MKD b, CWD b, then CWD .. twice.
        /// </summary>
        public async Task ForceDirAsync(string dirName, CancellationToken token)
        {
            try
            {
                var dirs = ParseDir(dirName);
                var level = 0;

                //Try to create all folders including the root.
                foreach (var dir in dirs)
                {
                    await MakeDirAsync(dir, false, token).ConfigureAwait(false);
                    // Only successful changes are counted, so the return trip climbs exactly as
                    // many levels as were entered.
                    if (await ChangeDirAsync(dir, token).ConfigureAwait(false))
                        level++;
                }

                //After all folders are created and changed to the root, return back
                for (var i = 0; i < level; i++)
                    await ChangeDirAsync("..", token).ConfigureAwait(false);

            }
            catch
            {
                throw new FtpException("The folder '" + dirName + "' could not be created.");
            }
        }

        public async Task<bool> ChangeDirAsync(string dirName, CancellationToken token = default)
        {
            try
            {
                // Null, empty or "." means no change: it returns false without sending anything or
                // logging in.
                if (dirName == null || dirName.Equals(".", StringComparison.OrdinalIgnoreCase) || dirName.Length == 0)
                {
                    return false;
                }

                await CheckLoginAsync(token).ConfigureAwait(false);

                await SendCommandAsync("CWD " + dirName, token).ConfigureAwait(false);
                // If the first CWD is refused, it is retried once with backslashes turned into
                // forward slashes.
                if (resultCode != FTPResponseCode.FileActionCompleted)
                {
                    dirName = dirName.Replace("\\", "/");
                    await SendCommandAsync("CWD " + dirName, token).ConfigureAwait(false);
                    if (resultCode != FTPResponseCode.FileActionCompleted)
                    {
                        throw new FtpException(result.Substring(4));
                    }
                }

                await SendCommandAsync("PWD", token).ConfigureAwait(false);
                if (resultCode != FTPResponseCode.PathnameCreated)
                {
                    throw new FtpException(result.Substring(4));
                }

                // Takes the text between the first pair of double quotes; for a PWD reply such as
                // 257 "/pub/x" is current, RemotePath becomes /pub/x.
                RemotePath = message.Split('"')[1];
                return true;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }


        #region Private Methods
        private async Task CheckLoginAsync(CancellationToken token)
        {
            if (!loggedIn)
            {
                await LoginAsync(token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Compares the latest reply code with the expected one and throws with the reply text
        /// after the code.
        /// </summary>
        private void CheckResult(FTPResponseCode code)
        {
            if (resultCode != code)
            {
                throw new FtpException(result.Substring(4));
            }
        }

        /// <summary>
        /// Safe to call repeatedly; only a non-null socket is closed and counted down.
        /// </summary>
        private void CloseDataSocket()
        {
            if (dataSocket != null)
            {
                dataSocket.Close();
                dataSocket = null;
                dataSockets--;
            }
        }

        /// <summary>
        /// Clears message so ReadLineAsync starts from any pendingReply, then parses the first
        /// three characters of the chosen line as the reply code. A line of three characters or
        /// fewer leaves resultCode unchanged and sets result to null.
        /// </summary>
        private async Task ReadResponseAsync(CancellationToken token)
        {
            message = "";
            result = await ReadLineAsync(token).ConfigureAwait(false);

            if (result.Length > 3)
            {
                resultCode = (FTPResponseCode)int.Parse(result.Substring(0, 3));
            }
            else
            {
                result = null;
            }
        }

        /// <summary>
        /// Receives, waiting at most TimeoutSeconds for each read, until one read returns less than
        /// a full buffer; a 700-byte reply arrives as 512 then 188 bytes.
        /// </summary>
        private async Task<string> ReadLineAsync(CancellationToken token)
        {
            // Bytes left from the previous read come first, and the socket is read only when they
            // do not already hold a complete line.
            message += pendingReply;
            pendingReply = string.Empty;
            if (message.IndexOf('\n') < 0)
            {
                do
                {
                    bytes = await ReceiveAsync(socket, buffer, token).ConfigureAwait(false);
                    message += Encoding.ASCII.GetString(buffer, 0, bytes);
                }
                while (bytes >= buffer.Length);
            }

            string[] msgarray = message.Split('\n');

            // The reply line is the first complete line with a space after the code, or else the
            // last complete line, still ending in a carriage return. Text after it belongs to the
            // next reply and is kept for the next read.
            int last = msgarray.Length - 2;
            for (int i = 0; i < msgarray.Length - 1; i++)
            {
                if (msgarray[i].Length > 4 && msgarray[i][3] == ' ' && char.IsDigit(msgarray[i][0]))
                {
                    last = i;
                    break;
                }
            }
            pendingReply = last >= 0 ? string.Join("\n", msgarray, last + 1, msgarray.Length - last - 1) : string.Empty;
            if (message.Length > 2)
            {
                message = msgarray[last];
            }
            else
            {
                message = msgarray[0];
            }

            //check response code
            if (message.Length > 4 && !message.Substring(3, 1).Equals(" ", StringComparison.OrdinalIgnoreCase))
            {
                message = String.Empty;
                return await ReadLineAsync(token).ConfigureAwait(false);
            }
            else
            {
                return message;
            }
        }

        /// <summary>
        /// One receive, waiting at most TimeoutSeconds (0 waits without limit). A timeout or a
        /// cancellation closes the socket, which ends the pending receive, and drops the session,
        /// so the next command logs in again.
        /// </summary>
        private async Task<int> ReceiveAsync(Socket from, byte[] into, CancellationToken token)
        {
            // aborted is set only by the cancellation callback, so a receive exception is
            // swallowed only when the timeout or token closed the socket.
            var aborted = false;
            var count = 0;
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                // The linked source fires on the caller's token or after TimeoutSeconds, whichever
                // comes first; it limits each receive, not the whole command.
                if (TimeoutSeconds > 0)
                {
                    cts.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));
                }
                try
                {
                    using (cts.Token.Register(() => { aborted = true; from.Close(); }))
                    {
                        count = await from.ReceiveAsync(new ArraySegment<byte>(into), SocketFlags.None).ConfigureAwait(false);
                    }
                }
                catch (Exception) when (aborted)
                {
                }
            }
            // A receive that returns 0 is not an abort; it means the peer closed the connection,
            // which ends the listing loop in GetFilesAsync.
            if (!aborted)
            {
                return count;
            }
            // After an abort, both sockets are dropped and loggedIn is cleared. A cancelled caller
            // token surfaces as OperationCanceledException, and a timeout as FtpException.
            CloseDataSocket();
            CleanUp();
            token.ThrowIfCancellationRequested();
            throw new FtpException("No reply from the server within the timeout.");
        }

        /// <summary>
        /// Logs the command with any password hidden, sends it with a CRLF terminator, and reads
        /// the reply, so resultCode describes this command when the method returns.
        /// </summary>
        private async Task SendCommandAsync(string command, CancellationToken token)
        {
            logger.Verbose("FTP command: {Command} to {Server}:{Port}", command.StartsWith("PASS ", StringComparison.Ordinal) ? "PASS [REDACTED]" : command, Server, Port);
            var cmdbytes = Encoding.ASCII.GetBytes((command + "\r\n").ToCharArray());
            socket.Send(cmdbytes, cmdbytes.Length, SocketFlags.None);
            await ReadResponseAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends PASV and connects a new data socket to the port the server announces; any previous
        /// data socket is closed first.
        /// </summary>
        private async Task CreateDataSocketAsync(CancellationToken token)
        {
            await CheckLoginAsync(token).ConfigureAwait(false);
            await SendCommandAsync("PASV", token).ConfigureAwait(false);

            if (resultCode != FTPResponseCode.EnteringPassiveMode)
            {
                throw new FtpException(result.Substring(4));
            }

            string[] address;

            try
            {
                // The reply carries six comma-separated numbers in parentheses: four host parts
                // and two port bytes.
                var index1 = result.IndexOf('(') + 1;
                var index2 = result.IndexOf(')') - index1;
                address = result.Substring(index1, index2).Split(',');
            }
            catch (Exception)
            {
                throw new FtpException("Malformed PASV response: " + result.Substring(4));
            }

            if (address.Length < 6)
            {
                throw new FtpException("Malformed PASV response: " + result.Substring(4));
            }

            // The port is the high byte times 256 plus the low byte; "(10,0,0,5,19,137)" gives 19
            // << 8 = 4864, plus 137, which is 5001.
            int iPort = (int.Parse(address[4]) << 8) + int.Parse(address[5]);
            IPEndPoint dataIpEndPoint = null;

            CloseDataSocket();
            // The announced host parts are not used; the data connection goes to the control
            // server's own resolved addresses, trying each until one connects.
            IPHostEntry hostEntry = await Dns.GetHostEntryAsync(Server).ConfigureAwait(false);
            Exception lastException = null;
            foreach (IPAddress subAddress in hostEntry.AddressList.ToList())
            {
                try
                {
                    ++dataSockets;
                    dataIpEndPoint = new IPEndPoint(subAddress, iPort);
                    dataSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    await dataSocket.ConnectAsync(dataIpEndPoint).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    dataIpEndPoint = null;
                    CloseDataSocket();
                    lastException = ex;
                    continue;
                }

                break;
            }

            if (dataIpEndPoint == null)
            {
                if (lastException != null)
                {
                    throw new FtpException(string.Format("Failed to connect for data transfer: {0}", lastException.Message));
                }
                throw new FtpException("Failed to connect for data transfer");
            }
        }

        /// <summary>
        /// Resets the session: closes the control socket, discards leftover reply bytes from that
        /// connection, and clears loggedIn so the next CheckLoginAsync reconnects.
        /// </summary>
        private void CleanUp()
        {
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }

            pendingReply = string.Empty;
            loggedIn = false;
        }

        /// <summary>
        /// Sockets are closed only on an explicit Dispose; the finalizer path just marks the object
        /// as disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    CloseDataSocket();
                    CleanUp();
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Accepts either separator and drops empty and "." segments; "/a//./b\c" becomes a, b, c.
        /// </summary>
        public static string[] ParseDir(string dirName)
        {
            return dirName.Replace("/", @"\").Split('\\').Where(d => d.Length > 0 && !d.Equals(".", StringComparison.OrdinalIgnoreCase)).ToArray();
        }
        #region Destructor
        /// <summary>
        /// Runs Dispose(false), which releases nothing itself.
        /// </summary>
        ~Ftp()
        {
            Dispose(false);
        }
        #endregion
    }
}
