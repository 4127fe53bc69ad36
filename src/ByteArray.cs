/*
 * Buffers incoming bytes for sequential reading. AddBytes appends at endPos, and NextShort and
 * Next consume from startPos. The unread span moves to the front of a fresh array whenever a read
 * runs short, or when a new add follows reading that did not run short. The array grows by
 * doubling.
 */
using UnityEngine;
using System;

public class ByteArray
{
    private byte[] bytes;

    private const short DEFAULT_CAPACITY = 4096;

    private int startPos;

    private int endPos;

    /// <summary>
    /// True after construction and after each compaction; AddBytes sets it false, so the next add
    /// compacts first.
    /// </summary>
    private bool isReadEnd = true;

    public ByteArray()
    {
        bytes = new byte[DEFAULT_CAPACITY];
    }

    public bool IsReadEnd
    {
        get { return isReadEnd; }
    }

    public int StartIndex
    {
        get { return startPos;  }
    }

    public byte[] Bytes
    {
        get { return bytes; }
    }

    private void extend(int capacity)
    {
        byte[] buffer = new byte[capacity];
        Array.Copy(bytes, buffer , bytes.Length);
        bytes   = buffer;
    }

    public void AddBytes(byte[] byteAdds,int length)
    {
        if(!isReadEnd)   //读取没结束时
        {
            ReadEnd();
        }
    
        int le = bytes.Length;
        // Doubles until the unread data plus the new bytes fit. For example, with length 4096 and
        // endPos 4000, adding 200 bytes gives 8192.
        while (endPos + length > le)
        {
            le *= 2;
        }
    
        if (le > bytes.Length)
        {
            extend(le);
        }
    
        Array.Copy(byteAdds,0,bytes,endPos,length);
        endPos += length;
        
        isReadEnd = false;
    }

    public ushort NextShort()
    {
        // With fewer than 2 unread bytes nothing is consumed; the buffer is compacted and 0 is
        // returned.
        if(endPos - startPos < 2)
        {
            ReadEnd();
            return 0;
        }
        // BitConverter reads in the machine's byte order.
        ushort s = System.BitConverter.ToUInt16(bytes, startPos);
        startPos += 2;
        return s;
    }

    public bool Next(int length)
    {
        if(endPos - startPos < length)
        {
            ReadEnd();
            return false;
        }
        startPos += length;   
        return true; 
    }

    /** 读取完毕时，对字节数组进行重新整理 */
    private void ReadEnd()
    {
        byte[] newBytes = new byte[this.bytes.Length];
        if (startPos < endPos)
        {
            Array.Copy(bytes, startPos, newBytes, 0, endPos - startPos);
        }
        endPos -= startPos;
        startPos = 0;
        this.bytes = newBytes;
        this.isReadEnd = true;
    }
}
