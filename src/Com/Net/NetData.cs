/*
 * Wraps one received packet as a command id plus a MemoryStream over its body, and builds outgoing
 * packets in the same layout: a length field, then a command field, each requested at 2 bytes,
 * then the body. When constructed with null data, cmd stays -1 and the stream stays null until
 * SetData is called.
 */
using System;
using System.IO;
using LuaFramework;

namespace Com.Net
{
    public class NetData
    {
        private const byte EN_KEY = 9;
        private const byte EN_DATA = 81;
        private MemoryStream msd;
        public NetData(byte[] data, int head, int length)
        {
            if (data != null)
            {
                Init(data, head, length);
            }
        }

        public bool isHandled { get; set; }

        public int Length { get; set; }

        private int _cmd = -1;
        public int cmd
        {
            get
            {
                return this._cmd;
            }
        }

        public void SetData(byte[] data, int head, int length)
        {
            this.Init(data, head, length);
        }

        private void Init(byte[] bodyBuffer, int head, int length)
        {
            this._cmd = NetUtils.Byte2Int(bodyBuffer,head);
            // length counts the 2 command bytes, so the stream gets length - 2 bytes; for example,
            // 10 gives an 8-byte body.
            this.Length = length;
            this.msd = new MemoryStream();
            this.msd.Write(bodyBuffer, head + 2, length - 2);
            this.msd.Position = 0;
        }

        public MemoryStream GetMemoryStream()
        {
            return this.msd;
        }

        public static byte[] Encode(MemoryStream msdata, short cmdId)
        {
            byte[] data = msdata.ToArray();

            // The length field covers command plus body, so a 5-byte body gives a length of 7 and
            // a 9-byte packet.
            byte[] head = NetUtils.Number2Bytes(2 + data.Length, 2);
            byte[] cmd = NetUtils.Number2Bytes(cmdId, 2);

            byte[] buffer = new byte[head.Length + cmd.Length + data.Length];
            head.CopyTo(buffer, 0);
            cmd.CopyTo(buffer, head.Length);
            data.CopyTo(buffer, head.Length + cmd.Length);

            return buffer;
        }
    }
}
