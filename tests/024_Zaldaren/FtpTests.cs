using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Net.Sockets;

namespace Zaldaren.Tests.Foundation
{
    public sealed class FtpTests
    {
        [Fact]
        public async Task LoginGivesUpWhenTheServerNeverGreets()
        {
            var control = new TcpListener(IPAddress.Loopback, 0);
            control.Start();
            try
            {
                using (var ftp = new Ftp("localhost", "user", "secret", 1, ((IPEndPoint)control.LocalEndpoint).Port))
                {
                    var login = Task.Run(() => ftp.LoginAsync(CancellationToken.None));
                    using (await control.AcceptTcpClientAsync())
                    {
                        Assert.Same(login, await Task.WhenAny(login, Task.Delay(TimeSpan.FromSeconds(15))));
                        await Assert.ThrowsAsync<FtpException>(() => login);
                    }
                }
            }
            finally
            {
                control.Stop();
            }
        }

        [Fact]
        public async Task AListingThatPausesAndRepliesSentTogetherComeBackWhole()
        {
            var control = new TcpListener(IPAddress.Loopback, 0);
            var data = new TcpListener(IPAddress.Loopback, 0);
            control.Start();
            data.Start();
            try
            {
                using (var ftp = new Ftp("localhost", "user", "secret", 5, ((IPEndPoint)control.LocalEndpoint).Port))
                {
                    var files = Task.Run(() => ftp.GetFilesAsync("*"));
                    using (var client = await control.AcceptTcpClientAsync())
                    {
                        var stream = client.GetStream();
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        Func<string, Task> send = text => stream.WriteAsync(Encoding.ASCII.GetBytes(text), 0, text.Length);
                        var dataPort = ((IPEndPoint)data.LocalEndpoint).Port;

                        await send("220 ready\r\n");
                        Assert.Equal("USER user", await reader.ReadLineAsync());
                        await send("331 password\r\n");
                        Assert.Equal("PASS secret", await reader.ReadLineAsync());
                        await send("230 logged in\r\n");
                        Assert.Equal("PASV", await reader.ReadLineAsync());
                        await send($"227 Entering Passive Mode (0,0,0,0,{dataPort >> 8},{dataPort & 255})\r\n");
                        using (var listing = await data.AcceptTcpClientAsync())
                        {
                            Assert.Equal("LIST *", await reader.ReadLineAsync());
                            await send("150 Opening\r\n226 Done\r\n");
                            var bytes = Encoding.ASCII.GetBytes("a.txt\r\nb.txt\r\n");
                            await listing.GetStream().WriteAsync(bytes, 0, 7);
                            await Task.Delay(300);
                            await listing.GetStream().WriteAsync(bytes, 7, 7);
                        }

                        Assert.Same(files, await Task.WhenAny(files, Task.Delay(TimeSpan.FromSeconds(15))));
                        Assert.Equal(new[] { "a.txt", "b.txt", "" }, await files);
                    }
                }
            }
            finally
            {
                control.Stop();
                data.Stop();
            }
        }
    }
}
