// Stand-in for the zlib library's ZInputStream and ZOutputStream, which no package registry here
// serves. It holds only the members this program calls and hands the inflating on to
// System.IO.Compression.DeflateStream. The data is a zlib stream: a 2-byte header, deflate data
// and an adler32, which DeflateStream leaves unread.
using System.IO;
using System.IO.Compression;

namespace zlib
{
    /// <summary>
    /// Reads the inflated bytes of the zlib stream in input, one at a time.
    /// </summary>
    public class ZInputStream
    {
        private Stream inflated;

        public ZInputStream(Stream input)
        {
            input.ReadByte();
            input.ReadByte();
            inflated = new BufferedStream(new DeflateStream(input, CompressionMode.Decompress));
        }

        /// <summary>
        /// The next inflated byte, or -1 at the end.
        /// </summary>
        public int Read()
        {
            return inflated.ReadByte();
        }
    }

    /// <summary>
    /// Takes the zlib stream written to it; finish writes its inflated bytes to output.
    /// </summary>
    public class ZOutputStream : MemoryStream
    {
        private Stream output;

        public ZOutputStream(Stream output)
        {
            this.output = output;
        }

        public void finish()
        {
            Position = 2;
            using (DeflateStream inflated = new DeflateStream(this, CompressionMode.Decompress, true))
                inflated.CopyTo(output);
        }
    }
}
