// Stand-in for zlib.net (ComponentAce `zlib` namespace): ZOutputStream over System.IO.Compression's zlib stream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    /// <summary>
    /// The constants of zlib that the game reads.
    /// </summary>
    public sealed class zlibConst
    {
        public const int Z_BEST_COMPRESSION = 9;
    }

    /// <summary>
    /// A stream written into: with a level it compresses what is written (zlib format) into the output;
    /// without one it decompresses what is written (zlib format) into the output. Close ends the data and
    /// closes the output, as zlib.net does.
    /// </summary>
    public class ZOutputStream : Stream
    {
        private Stream mOutput;
        private ZLibStream mDeflater;
        private MemoryStream mCompressed;
        private bool mClosed;

        /// <summary>Decompresses what is written into output.</summary>
        public ZOutputStream(Stream output)
        {
            mOutput = output;
            mCompressed = new MemoryStream();
        }

        /// <summary>Compresses what is written into output (the game asks only for Z_BEST_COMPRESSION).</summary>
        public ZOutputStream(Stream output, int level)
        {
            mOutput = output;
            mDeflater = new ZLibStream(output, CompressionLevel.SmallestSize, true);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return !mClosed; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (mClosed)
            {
                throw new ObjectDisposedException("ZOutputStream");
            }
            if (mDeflater != null)
            {
                mDeflater.Write(buffer, offset, count);
            }
            else
            {
                mCompressed.Write(buffer, offset, count);
            }
        }

        public override void Flush()
        {
            if (mClosed)
            {
                return;
            }
            if (mDeflater != null)
            {
                mDeflater.Flush();
            }
            mOutput.Flush();
        }

        /// <summary>Ends the data: writes the rest of it to the output and closes the output.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !mClosed)
            {
                mClosed = true;
                try
                {
                    if (mDeflater != null)
                    {
                        mDeflater.Dispose();
                    }
                    else
                    {
                        mCompressed.Position = 0;
                        using (ZLibStream inflater = new ZLibStream(mCompressed, CompressionMode.Decompress))
                        {
                            inflater.CopyTo(mOutput);
                        }
                    }
                    mOutput.Flush();
                }
                finally
                {
                    mOutput.Close();
                }
            }
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
