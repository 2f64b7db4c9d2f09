/*
 * A value type that describes a window of a byte array: the window starts at dataOffset and holds
 * dataLen bytes. The append methods write one byte at a time and ask isDataFull before each write.
 * Appending stops silently once the cap from bufferStorage or the end of the array is reached. If
 * autoResizeBuffer is set, the array grows instead of stopping at its end. As a struct it is
 * copied by value, so a copy keeps its own offset and length, and after a resize it keeps its own
 * array reference.
 */
using System;
using System.Text;

using lib.util;

namespace obmeno.pricefeed
{
	public  struct ByteBufferInfo
	{
		/// <summary>
		/// Supplies bufferSize, which caps dataLen; when it is null, isDataFull checks only the end
		/// of the array.
		/// </summary>
		private	PriceQuoteDataByteBufferStorage bufferStorage;
		private byte[] dataBuffer;
		
		//fields below can be changed from outside directly
		public int dataOffset;
		public int dataLen;
		public bool autoResizeBuffer;
		
		public ByteBufferInfo(PriceQuoteDataByteBufferStorage a_buffer_storage,byte[] a_storage,int a_buffer_offset)
		{
			this.bufferStorage = a_buffer_storage;
			dataLen = 0;
			this.dataBuffer = a_storage;
			this.dataOffset = a_buffer_offset;
			this.autoResizeBuffer = false;
		}
		
		public void reset()
		{
			this.dataLen = 0;
		}
		
		public byte[] data
		{
			get
			{
				return this.dataBuffer;
			}
		}
		
		public string getString(Encoding a_encoding)
		{
			return a_encoding.GetString(this.data,this.dataOffset,this.dataLen);
		}
		
		/// <summary>
		/// Overwrites the window from dataOffset rather than appending, and returns true when the
		/// string was trimmed; e.g. 10 encoded bytes with bufferSize 8 copy 8 bytes, set dataLen to
		/// 8 and return true.
		/// </summary>
		public bool writeString(Encoding a_encoding,string a_value)
		{
			byte[] b = a_encoding.GetBytes(a_value);
			this.dataLen = Math.Min(b.Length,bufferStorage.bufferSize);
			Array.Copy(b,0,this.data,dataOffset,dataLen);
			return b.Length>bufferStorage.bufferSize;
		}
		
		public override string ToString()
		{
			return "bufferPos="+dataOffset.ToString()+",dataLen="+dataLen.ToString();
		}
		public byte[] toByteArray()
		{
			byte[] result = new byte[dataLen];
			Array.Copy(data,dataOffset,result,0,dataLen);
			return result;
		}
		
		private void debugOut(object a_msg,params object[] a_param)
		{
			Library.debugOut(this,a_msg,a_param);
		}
		/// <summary>
		/// Returns true when the caller must stop writing; the bufferSize cap is checked before the
		/// end of the array.
		/// </summary>
		private bool isDataFull()
		{
			if(this.bufferStorage != null 
			   && dataLen >= bufferStorage.bufferSize )//data buffer full, trim it
			{
				this.debugOut("data buffer is full, data will be trimmed");
				return true;
			}
			else if(dataOffset + dataLen >= this.data.Length)//buffer full
			{
				if(this.autoResizeBuffer)
				{
					// Grows by half with a minimum of one byte: 10 becomes 15, 1 becomes 2 and 0
					// becomes 1; returning false lets the caller write into the new array.
					int newLen = Math.Max((int)(this.data.Length*1.5), this.data.Length+1);
					debugOut("data buffer is full, resize buffer len from "+this.data.Length.ToString()+" to "+newLen.ToString());
					byte[] newBuffer = new byte[newLen];
					System.Array.Copy(this.data,newBuffer,this.data.Length);
					this.dataBuffer = newBuffer;
					return false;
				}
				else
				{
					this.debugOut("data buffer is full, data will be trimmed");
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A null string is ignored; each char is cast to its low byte, and the loop ends at the
		/// first full check, keeping what was already written.
		/// </summary>
		public void appendASCIIString(string a_data)
		{
			if(a_data != null)
			{
				for(int i=0;i<a_data.Length;++i)
				{
					
					if(this.isDataFull())
					{
						return;
					}
					this.data[dataOffset+dataLen] = (byte)a_data[i];
					dataLen+= 1;
				}
			}
		}
		
		public	void appendASCIIChar(char a_data)
		{
			if(this.isDataFull())
			{
				return;
			}
			this.data[dataOffset+dataLen] = (byte)a_data;
			dataLen+= 1;
		}
		
		public void appendBytes(byte[] a_data)
		{
			if(a_data != null)
			{
				this.apendBytes(a_data,0,a_data.Length);
			}
		}
		
		/// <summary>
		/// Copies a_count bytes starting at a_idx, checking for a full buffer before each byte.
		/// </summary>
		public void apendBytes(byte[] a_data,int a_idx,int a_count)
		{
			if(a_data != null)
			{
				for(int i=a_idx;i<a_idx+a_count;++i)
				{
					if(this.isDataFull())
					{
						return;
					}
					this.data[dataOffset+dataLen] = a_data[i];
					dataLen+= 1;
				}
			}
		}
	}
}
