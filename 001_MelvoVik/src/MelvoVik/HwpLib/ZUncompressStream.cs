/*
 * Write-only stream that inflates whatever is written into it and writes the decompressed bytes to
 * the output stream given at construction. Write feeds input to the inflater and empties its 1 MiB
 * buffer as often as needed; Finish pushes out the remainder, and Close finishes, closes the
 * output and releases the inflater.
 */
using System;
using System.IO;

using ComponentAce.Compression.Libs.zlib;

namespace MelvoVik.HwpLib
{
	public class ZUncompressStream : Stream 
	{
		const int BUFFER_SIZE = 1 << 20;

		Stream m_refOut;
		byte[] m_pBuffer;
		ZStream m_refStream = new ZStream();
		byte[] m_pOneByteBuffer = new byte[1];

		public ZUncompressStream(Stream _out) {
			m_pBuffer = new byte[BUFFER_SIZE];
			m_refOut= _out; 
			m_refStream.inflateInit();
		}

		public ZUncompressStream(Stream _out, int _windowsBits) {
			m_pBuffer = new byte[BUFFER_SIZE];
			m_refOut= _out;
			m_refStream.inflateInit(_windowsBits);
		}

		~ZUncompressStream() {
			if(m_refStream != null) Close();
		}

		public override void WriteByte(byte value) 
		{
			this.m_pOneByteBuffer[0] = value;
			this.Write(m_pOneByteBuffer, 0, 1);
		}

		public override void Write(byte[] _buffer, int _offset, int _count) 
		{
			if( _count == 0 ) return;
		      
		      int err;

			// The whole caller buffer is copied, and inflation starts at _offset within the copy.
			byte[] pTemp = new byte[_buffer.Length];
			System.Array.Copy(_buffer, 0, pTemp, 0, _buffer.Length);

			m_refStream.next_in = pTemp;
			m_refStream.next_in_index = _offset;
			m_refStream.avail_in = _count;
		
			// A completely filled output buffer means more output may be pending, so the loop
			// repeats until a pass leaves space.
			do{	
				m_refStream.next_out = m_pBuffer; 
				m_refStream.next_out_index = 0;
				m_refStream.avail_out = BUFFER_SIZE;
				err = m_refStream.inflate(zlibConst.Z_NO_FLUSH);
                      
				if(err != zlibConst.Z_OK && err != zlibConst.Z_STREAM_END) 
                        throw new ZStreamException(m_refStream.msg);
                      
				m_refOut.Write(m_pBuffer, 0, (BUFFER_SIZE - m_refStream.avail_out));
                  }while(m_refStream.avail_out == 0);
		}

		public override void Flush() 
		{
			m_refOut.Flush();
		}

		public override void Close () {
			// Setting m_refStream to null below makes later Close calls, including the
			// finalizer's, return at once.
			if(m_refStream == null) return;
			try{
                  try{
                   // Errors from finishing are swallowed so the output is still closed and the
                   // inflater freed.
                   Finish();
                  }catch{
                  }
			}finally{
                  m_refOut.Close();
                  m_refOut = null;
                  m_refStream.inflateEnd();
                  m_refStream.free();
                  m_refStream = null;
             }
      	}

		/// <summary>
		/// Reading and seeking are not supported: these members report zero and do nothing.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count) {
			return 0;
		}

		public override void SetLength(long value) {
		}

		public override long Seek(long offset, SeekOrigin origin) {
			return 0;
		}

		// Properties

		public override bool CanRead {
			get { return false; }
		}

		public override bool CanSeek {
			get { return false; }
		}
		public override bool CanWrite {
			get { return true; }
		}
		public override long Length {
			get { return 0; }
		}

		public override long Position {
			get { return 0;}
			set { }
		}

		public virtual void Finish (){
			int err;
			do{
				m_refStream.next_out = m_pBuffer;
				m_refStream.next_out_index = 0;
				m_refStream.avail_out = BUFFER_SIZE;
				err = m_refStream.inflate(zlibConst.Z_FINISH);              
				// Z_BUF_ERROR is tolerated, since it only means no further progress was possible.
				if(err != zlibConst.Z_STREAM_END && err != zlibConst.Z_OK && err != zlibConst.Z_BUF_ERROR) 
					throw new ZStreamException(m_refStream.msg);
				int nSize = (BUFFER_SIZE-m_refStream.avail_out);
				if(nSize > 0) 
				{
					m_refOut.Write(m_pBuffer, 0, nSize);
				}
			}while(m_refStream.avail_out == 0);
			try{
				Flush();
			}catch{
			}
		}
	}
}
