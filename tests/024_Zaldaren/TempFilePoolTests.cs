using System.IO;
using Xunit;
using Zaldaren.IO;

namespace Zaldaren.Tests.Foundation
{
    public sealed class TempFilePoolTests
    {
        [Fact]
        public void DisposingThePoolDeletesEveryTrackedFile()
        {
            var first = Path.GetTempFileName();
            var second = Path.GetTempFileName();
            var untracked = Path.GetTempFileName();
            var pool = new TempFilePool();
            pool.Add(first);
            pool.Add(second);
            pool.Add(Path.Combine(Path.GetTempPath(), "missing-" + Path.GetRandomFileName()));

            pool.Dispose();

            Assert.False(File.Exists(first));
            Assert.False(File.Exists(second));
            Assert.True(File.Exists(untracked));
            Assert.True(pool.IsDisposed);
            File.Delete(untracked);
        }
    }
}
