/*
 * Hands out fixed-size slices of large byte arrays as ByteBufferInfo buffers. It fills one array
 * slot by slot and adds another array, the size of the first, when that one runs out. reset
 * rewinds to the start of the first array without freeing any, so later calls reuse memory from
 * earlier buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using lib.util;
using lib.util.extensions;

namespace obmeno.pricefeed
{
    public class PriceQuoteDataByteBufferStorage
    {
        List<byte[]> storage = new List<byte[]>();
        public int bufferSize;
        int nextBufferPos;
        int currentStorageIdx;

        public PriceQuoteDataByteBufferStorage(int a_bufferSize, int a_bufferCount)
        {
            storage.Add(new byte[a_bufferCount * a_bufferSize]);
            bufferSize = a_bufferSize;
            reset();
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public void reset()
        {
            lock (this)
            {
                currentStorageIdx = 1;
                nextBufferPos = 0;
            }
        }

        public ByteBufferInfo getFreeBuffer()
        {
            lock (this)
            {
                // currentStorageIdx is 1-based. With buffer size 100 and count 3 the first array
                // holds 300 bytes, so the fourth call finds position 300 and moves to a second
                // array, allocating it if needed.
                if (nextBufferPos >= storage[currentStorageIdx - 1].Length)
                {
                    currentStorageIdx++;
                    while (currentStorageIdx > storage.Count)
                    {
                        debugOut("Insufficient storage, extend " + storage[0].Length.ToString() + " bytes");
                        storage.Add(new byte[storage[0].Length]);
                    }
                    nextBufferPos = 0;
                }

                ByteBufferInfo returnObj = new ByteBufferInfo(this, storage[currentStorageIdx - 1], nextBufferPos);
                nextBufferPos += bufferSize;

                return returnObj;
            }
        }
    }
}
