// Stand-in: the zlib port's streaming inflater (ZStream, zlibConst, ZStreamException) in the
// namespaces `zlib` and `ComponentAce.Compression.Libs.zlib`, which no registry serves. It hands the
// work on to DotNetZip's Ionic.Zlib.ZlibCodec. Only inflating is called.
using Ionic.Zlib;

namespace zlib
{
    public class zlibConst
    {
        public const int Z_NO_FLUSH = 0;
        public const int Z_FINISH = 4;
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_BUF_ERROR = -5;
    }

    public class ZStreamException : System.IO.IOException
    {
        public ZStreamException(string message) : base(message) { }
    }

    public class ZStream
    {
        private readonly ZlibCodec m_codec = new ZlibCodec();

        public byte[] next_in { get { return m_codec.InputBuffer; } set { m_codec.InputBuffer = value; } }
        public int next_in_index { get { return m_codec.NextIn; } set { m_codec.NextIn = value; } }
        public int avail_in { get { return m_codec.AvailableBytesIn; } set { m_codec.AvailableBytesIn = value; } }
        public byte[] next_out { get { return m_codec.OutputBuffer; } set { m_codec.OutputBuffer = value; } }
        public int next_out_index { get { return m_codec.NextOut; } set { m_codec.NextOut = value; } }
        public int avail_out { get { return m_codec.AvailableBytesOut; } set { m_codec.AvailableBytesOut = value; } }
        public string msg { get { return m_codec.Message; } }

        public int inflateInit()
        {
            return inflateInit(15);
        }

        /// <summary>A negative windowBits reads raw deflate data without the zlib header.</summary>
        public int inflateInit(int windowBits)
        {
            return m_codec.InitializeInflate(System.Math.Abs(windowBits), windowBits > 0);
        }

        /// <summary>
        /// Corrupt input throws ZStreamException here, unlike the zlib port's inflate, which
        /// returns a negative error code and sets msg.
        /// </summary>
        public int inflate(int flush)
        {
            try
            {
                return m_codec.Inflate((FlushType)flush);
            }
            catch (ZlibException e)
            {
                throw new ZStreamException(e.Message);
            }
        }

        public int inflateEnd()
        {
            return m_codec.EndInflate();
        }

        public void free()
        {
        }
    }
}

namespace ComponentAce.Compression.Libs.zlib
{
    public class zlibConst : global::zlib.zlibConst { }

    public class ZStreamException : global::zlib.ZStreamException
    {
        public ZStreamException(string message) : base(message) { }
    }

    public class ZStream : global::zlib.ZStream { }
}
