/*
 * Tests CDM_Hash, which computes a SHA-1 digest of a file while the file is written or read
 * through it. Each use runs init, then open with flag 1 to write or 0 to read, then write or read
 * calls, then close. After close, the 20-byte buffer given to init holds the digest, and a
 * non-empty digest path also receives it as a file. Calls made out of order return -1 and leave a
 * message for GetLastError.
 */
using System.IO;
using System.Security.Cryptography;
using DM_Hash;
using Xunit;

namespace Tests
{
    public class DMHashTests
    {
        private readonly string m_dir;

        public DMHashTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "dmhash_" + Path.GetRandomFileName());
            Directory.CreateDirectory(m_dir);
        }

        private static byte[] Data(int n)
        {
            byte[] b = new byte[n];
            // Adding i >> 8 keeps each 256-byte block from repeating the one before, since i * 7
            // alone wraps every 256 bytes; for example, i = 256 gives 1792 + 1, which is stored as
            // byte 1.
            for (int i = 0; i < n; i++) b[i] = (byte)(i * 7 + (i >> 8));
            return b;
        }

        [Fact]
        public void AFileIsHashedAsItIsWrittenAndAsItIsRead()
        {
            string path = Path.Combine(m_dir, "data.bin"), digest = Path.Combine(m_dir, "data.sha");
            // The existing 64-byte file must end up as exactly the 20-byte digest, so close
            // replaces the file's contents and does not only overwrite its start.
            File.WriteAllBytes(digest, new byte[64]);   // an older, longer digest file
            byte[] data = Data(300000), expected = SHA1.Create().ComputeHash(data);

            byte[] buf = new byte[20];
            var dm = new CDM_Hash();
            Assert.Equal(0, dm.init(1, digest, ref buf));
            Assert.Equal(0, dm.open(path, 1));
            byte[] part = new byte[100000];
            // One buffer is refilled for each of the three 100000-byte writes, so each chunk must
            // be hashed when it is passed, before the next copy overwrites it.
            for (int i = 0; i < 3; i++)
            {
                System.Array.Copy(data, i * 100000, part, 0, 100000);
                Assert.Equal(0, dm.write(ref part, 100000));
            }
            Assert.Equal(0, dm.close());
            Assert.Equal(data, File.ReadAllBytes(path));
            Assert.Equal(expected, File.ReadAllBytes(digest));
            Assert.Equal(expected, buf);

            byte[] rbuf = new byte[20], chunk = new byte[65536];
            var rd = new CDM_Hash();
            // With an empty digest file name, the digest goes only to rbuf.
            Assert.Equal(0, rd.init(1, "", ref rbuf));
            Assert.Equal(0, rd.open(path, 0));
            int total = 0, n;
            while ((n = rd.read(ref chunk, 65536)) > 0) total += n;
            Assert.Equal(0, rd.close());
            Assert.Equal(300000, total);
            Assert.Equal(expected, rbuf);
        }

        [Fact]
        public void ALengthSetForWritingLeavesAReadOpenWorking()
        {
            string path = Path.Combine(m_dir, "sized.bin");
            byte[] buf = new byte[20], data = Data(1000), all = new byte[4096];
            var dm = new CDM_Hash();
            // The length is set before init and survives it: the file grows to 4096 bytes although
            // only 1000 were written.
            dm.SetLength(4096);
            Assert.Equal(0, dm.init(1, "", ref buf));
            Assert.Equal(0, dm.open(path, 1));
            Assert.Equal(0, dm.write(ref data, 1000));
            Assert.Equal(0, dm.close());
            Assert.Equal(4096, new FileInfo(path).Length);

            // The same object is set up again with init and then reused for reading after close.
            Assert.Equal(0, dm.init(1, "", ref buf));
            Assert.Equal(0, dm.open(path, 0));
            Assert.Equal(4096, dm.read(ref all, 4096));
            Assert.Equal(0, dm.close());
            // The expected digest covers all 4096 bytes on disk, including the bytes past the 1000
            // that were written.
            Assert.Equal(SHA1.Create().ComputeHash(File.ReadAllBytes(path)), buf);
        }

        [Fact]
        public void MisuseIsRefusedAndNamed()
        {
            byte[] buf = new byte[20];
            var dm = new CDM_Hash();
            Assert.Equal(-1, dm.open(Path.Combine(m_dir, "x"), 0));
            Assert.Equal("DM.init method is not called.", dm.GetLastError());

            Assert.Equal(0, dm.init(1, "", ref buf));
            Assert.Equal(-1, dm.read(ref buf, 20));
            Assert.Equal("DM.open method is not called.", dm.GetLastError());
            // Only the flags 0 and 1 are used successfully in these tests; 5 is refused with its
            // own message.
            Assert.Equal(-1, dm.open(Path.Combine(m_dir, "x"), 5));
            Assert.Equal("The open flag is invalid.", dm.GetLastError());

            byte[] none = null;
            Assert.Equal(-1, dm.init(1, "", ref none));
            Assert.Equal("The digest file name or the digest buffer is invalid.", dm.GetLastError());
        }
    }
}
