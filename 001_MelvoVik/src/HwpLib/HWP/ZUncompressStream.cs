/*
 * A write-only stream that inflates zlib-compressed bytes as they are written and passes the
 * output on to another stream. Each Write feeds the input to the inflater and writes the output
 * out in 1 MB chunks. Close calls Finish to write out whatever remains, then closes the target
 * stream and releases the inflater. Read, Seek, Length and Position return zero or do nothing.
 */
using System;
using System.IO;
using zlib;

namespace HwpLib.HWP
{
    public class ZUncompressStream : Stream
    {
        public ZUncompressStream(Stream _out)
        {
            m_pBuffer = new byte[BUFFER_SIZE];

            m_refOut = _out;
            m_refStream.inflateInit();
        }

        /// <summary>
        /// Passes the window-bits setting through to inflateInit unchanged.
        /// </summary>
        public ZUncompressStream(Stream _out, int _windowsBits)
        {
            m_pBuffer = new byte[BUFFER_SIZE];

            m_refOut = _out;
            m_refStream.inflateInit(_windowsBits);
        }

        /// <summary>
        /// If Close was never called, the finalizer closes the stream, and that also closes the
        /// target stream.
        /// </summary>
        ~ZUncompressStream()
        {
            if (m_refStream != null) Close();
        }

        public override void WriteByte(byte value)
        {
            m_pOneByteBuffer[0] = value;
            Write(m_pOneByteBuffer, 0, 1);
        }

        public override void Write(byte[] _buffer, int _offset, int _count)
        {
            if (_count == 0) return;

            int n;
            // The whole caller buffer is copied and the offset kept, so the inflater reads the
            // copy rather than the caller's array.
            byte[] outData = new byte[_buffer.Length];
            Array.Copy(_buffer, 0, outData, 0, _buffer.Length);
            m_refStream.next_in = outData;
            m_refStream.next_in_index = _offset;
            m_refStream.avail_in = _count;

            // A pass that fills the whole 1 MB buffer may leave output pending, so the loop runs
            // again. A partly filled buffer ends the call.
            do
            {
                m_refStream.next_out = m_pBuffer;
                m_refStream.next_out_index = 0;
                m_refStream.avail_out = BUFFER_SIZE;
                n = m_refStream.inflate(zlibConst.Z_NO_FLUSH);
                // Any status other than OK or stream end raises ZStreamException carrying zlib's
                // message.
                if (n != zlibConst.Z_OK && n != zlibConst.Z_STREAM_END) throw new ZStreamException(m_refStream.msg);

                m_refOut.Write(m_pBuffer, 0, BUFFER_SIZE - m_refStream.avail_out);
            }
            while (this.m_refStream.avail_out == 0);
        }

        public override void Flush()
        {
            m_refOut.Flush();
        }

        public override void Close()
        {
            // A null inflater marks a stream that is already closed, so repeated Close calls
            // return at once.
            if (m_refStream == null) return;
            try
            {
                // Errors while writing out the rest are swallowed, so the target stream and the
                // inflater are still released.
                Finish();
            }
            catch
            {
            }
            finally
            {
                m_refOut.Close();
                m_refOut = null;

                m_refStream.inflateEnd();
                m_refStream.free();
                m_refStream = null;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override void SetLength(long value)
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { return 0; }
        }

        public override long Position
        {
            get { return 0; }
            set { }
        }

        public virtual void Finish()
        {
            do
            {
                m_refStream.next_out = m_pBuffer;
                m_refStream.next_out_index = 0;
                m_refStream.avail_out = BUFFER_SIZE;
                // Z_BUF_ERROR is accepted as well, because zlib returns it when no further
                // progress is possible.
                int err = m_refStream.inflate(zlibConst.Z_FINISH);
                if (err != zlibConst.Z_STREAM_END && err != zlibConst.Z_OK && err != zlibConst.Z_BUF_ERROR)
                    throw new ZStreamException(m_refStream.msg);
                int length = BUFFER_SIZE - m_refStream.avail_out;
                if (length > 0)
                {
                    m_refOut.Write(m_pBuffer, 0, length);
                }
            }
            while (m_refStream.avail_out == 0);

            try { Flush(); }
            catch { }
        }

        private ZStream     m_refStream = new ZStream();
        private const int   BUFFER_SIZE = 1048576; // 1MByte
        private byte[]      m_pOneByteBuffer = new byte[1];
        private byte[]      m_pBuffer;
        private Stream      m_refOut;
    }
}
