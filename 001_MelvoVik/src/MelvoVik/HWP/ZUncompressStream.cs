/*
 * Write-only stream adapter that inflates zlib data written to it and passes the decompressed
 * bytes to a wrapped output stream. Write feeds each block to the ZStream and drains the output
 * through a 1 MB buffer. Finish flushes what remains with Z_FINISH, and Close runs Finish, closes
 * the wrapped stream and releases the zlib state. The adapter owns the wrapped stream, which Close
 * closes, and a second Close does nothing because m_refStream is then null.
 */
using System;
using System.IO;

using zlib;

namespace MelvoVik.HWP
{
    public class ZUncompressStream : Stream
    {
        # region Constant variables

        // 버퍼 크기
        const int BUFFER_SIZE = 1024 * 1024;

        #endregion

        #region Attributes

        // 출력 스트림
        Stream m_refOut;

        // 임시 버퍼
        byte[] m_pBuffer;

        // 유틸리티
        ZStream m_refStream = new ZStream();

        // 1 바이트 임시 저장 버퍼
        byte[] m_pOneByteBuffer = new byte[1];

        #endregion

        #region Constructor & Destructor

        // 생성자
        public ZUncompressStream(Stream _out)
        {
            // 임시 버퍼
            m_pBuffer = new byte[BUFFER_SIZE];
            // 출력 스트림
            m_refOut = _out;
            // 초기화
            m_refStream.inflateInit();
        }
        
        // 생성자
        public ZUncompressStream(Stream _out, int _windowsBits)
        {
            // 임시 버퍼
            m_pBuffer = new byte[BUFFER_SIZE];
            // 출력 스트림
            m_refOut = _out;
            // 초기화
            m_refStream.inflateInit(_windowsBits);
        }

        // 소멸자
        ~ZUncompressStream()
        {
            // The finalizer closes only when Close has not already released the zlib state.
            if (m_refStream != null)
                this.Close();
        }
        
        #endregion

        #region Stream methods

        // 1 바이트를 쓴다.
        public override void WriteByte(byte value)
        {
            // Single bytes go through the same path as Write, using a reused one-element array.
            m_pOneByteBuffer[0] = value;
            Write(m_pOneByteBuffer, 0, 1);
        }

        // 압축된 데이터를 풀어서 출력 스트림에 쓴다.
        public override void Write(byte[] _buffer, int _offset, int _count)
        {
            if (_count == 0)
                return;

            int result;
            // 입력 데이터 복사
            byte[] input = new byte[_buffer.Length];
            // The whole array is copied, so next_in_index can keep _offset as it is; avail_in
            // limits the input to _count bytes.
            Array.Copy(_buffer, 0, input, 0, _buffer.Length);
            m_refStream.next_in = input;
            m_refStream.next_in_index = _offset;
            m_refStream.avail_in = _count;
            // Each pass offers the full 1 MB buffer. A pass that fills it completely leaves
            // avail_out at 0, so the loop runs again to drain output still pending for this input.
            do {
                m_refStream.next_out = m_pBuffer;
                m_refStream.next_out_index = 0;
                m_refStream.avail_out = BUFFER_SIZE;
                result = m_refStream.inflate(zlibConst.Z_NO_FLUSH);
                if (result != zlibConst.Z_STREAM_END && result != zlibConst.Z_OK)
                    throw new ZStreamException(m_refStream.msg);
                // Only BUFFER_SIZE - avail_out bytes were produced; for example, 300 bytes of
                // output leaves avail_out at 1048276.
                m_refOut.Write(m_pBuffer, 0, BUFFER_SIZE - m_refStream.avail_out);
            } while (m_refStream.avail_out == 0);
        }

        // 출력 스트림을 비운다.
        public override void Flush()
        {
            m_refOut.Flush();
        }

        // 스트림을 닫는다.
        public override void Close()
        {
            if (m_refStream == null)
                return;
            try {
                // Errors from Finish are swallowed, so the wrapped stream and zlib state are
                // released even for truncated data.
                try {
                    Finish();
                }
                catch {
                }
            }
            finally {
                m_refOut.Close();
                m_refOut = null;
                m_refStream.inflateEnd();
                m_refStream.free();
                m_refStream = null;
            }
        }

        /// <summary>
        /// Reading and seeking are not offered: CanRead and CanSeek report false, and these members
        /// return 0 or do nothing.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override void SetLength(long value)
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0L;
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
            get { return 0L; }
        }

        public override long Position
        {
            get { return 0L; }
            set { }
        }

        // 남은 데이터를 모두 풀어서 쓴다.
        public virtual void Finish()
        {
            do {
                m_refStream.next_out = m_pBuffer;
                m_refStream.next_out_index = 0;
                m_refStream.avail_out = BUFFER_SIZE;
                int result = m_refStream.inflate(zlibConst.Z_FINISH);
                // Z_BUF_ERROR is accepted because zlib returns it when no further progress is
                // possible, such as when all input has already been inflated.
                if (result != zlibConst.Z_STREAM_END && result != zlibConst.Z_OK && result != zlibConst.Z_BUF_ERROR)
                    throw new ZStreamException(m_refStream.msg);
                int length = BUFFER_SIZE - m_refStream.avail_out;
                if (length > 0)
                    m_refOut.Write(m_pBuffer, 0, length);
            } while (m_refStream.avail_out == 0);

            try {
                Flush();
            }
            catch {
            }
        }

        #endregion
    }
}
