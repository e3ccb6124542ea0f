// Stand-in glue for the FlashBack SDK's drawing calls, which take a device context as an int: on
// Windows that is the HDC itself; under Mono, Graphics.GetHdc gives the native graphics' pointer, whose
// upper half the int cuts off. The heap can span more than one such upper half, so the pointer is taken
// back as the one, among those a mapped region of this process holds, whose memory reads most like a
// graphics made here on an image (a wrong guess would end the process in the native library).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FlashBackStandIn
{
    internal static class DeviceContext
    {
        private const int Words = 40;

        public static Graphics FromHdc(int hdc)
        {
            long full = (uint)hdc;
            using (var probe = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(probe))
            {
                var probeHdc = graphics.GetHdc();
                try
                {
                    long high = probeHdc.ToInt64() & ~0xFFFFFFFFL;
                    if (high == 0)
                    {
                        full = hdc;
                    }
                    else
                    {
                        var known = Read(probeHdc.ToInt64());
                        // The probe's own upper half first: it wins a tie.
                        full = Candidates(full).OrderBy(candidate => (candidate & ~0xFFFFFFFFL) != high)
                            .Select(candidate => new { candidate, likeness = Likeness(known, Read(candidate)) })
                            .Where(guess => guess.likeness > 0)
                            .OrderByDescending(guess => guess.likeness)
                            .Select(guess => guess.candidate)
                            .DefaultIfEmpty(full | high)
                            .First();
                    }
                }
                finally
                {
                    graphics.ReleaseHdc(probeHdc);
                }
            }
            return Graphics.FromHdc(new IntPtr(full));
        }

        /// <summary>The pointers with the given lower half that lie in a readable and writable region.</summary>
        private static IEnumerable<long> Candidates(long low)
        {
            foreach (var line in File.ReadAllLines("/proc/self/maps"))
            {
                var fields = line.Split(' ');
                var range = fields[0].Split('-');
                if (fields.Length < 2 || !fields[1].StartsWith("rw", StringComparison.Ordinal))
                {
                    continue;
                }
                long start = long.Parse(range[0], NumberStyles.HexNumber);
                long end = long.Parse(range[1], NumberStyles.HexNumber);
                for (long upper = start >> 32; upper <= (end - 1) >> 32; upper++)
                {
                    long candidate = (upper << 32) | low;
                    if (candidate >= start && candidate + Words * 8 <= end)
                    {
                        yield return candidate;
                    }
                }
            }
        }

        /// <summary>The memory at an address, read through the file system so an unreadable page only fails the read.</summary>
        private static long[] Read(long address)
        {
            var bytes = new byte[Words * 8];
            try
            {
                using (var memory = new FileStream("/proc/self/mem", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                {
                    memory.Seek(address, SeekOrigin.Begin);
                    if (memory.Read(bytes, 0, bytes.Length) < bytes.Length)
                    {
                        return new long[Words];
                    }
                }
            }
            catch (IOException)
            {
                return new long[Words];
            }
            return Enumerable.Range(0, Words).Select(word => BitConverter.ToInt64(bytes, word * 8)).ToArray();
        }

        /// <summary>How many non-zero words two graphics hold alike (their state's defaults, kind and so on).</summary>
        private static int Likeness(long[] known, long[] other) =>
            Enumerable.Range(0, Words).Count(word => known[word] != 0 && known[word] == other[word]);
    }
}
