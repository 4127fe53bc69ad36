/*
 * Static helpers for the binary message format, and for choosing which World socket sends a
 * command. Readers take values straight from a MemoryStream's backing array at Position and
 * advance Position by hand. Writers append BitConverter bytes, so both sides use the machine's
 * byte order. Lists go as a short count followed by items, strings as a short byte length followed
 * by UTF-8, and each Read method mirrors the matching Write. Results also pass through static temp
 * fields shared by all calls.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Com.Net
{
    public class NetUtils
    {
        private static byte[] nowData;
        private static byte[] cmdBytes;
        private static byte[] array;

        /// <summary>
        /// Prevents a default instance of the <see cref="Com.Net.NetUtils"/> class from being created.
        /// </summary>
		protected NetUtils()
		{
		}

		/// <summary>
		/// 从包中读出CMD
		/// </summary>
		/// <param name="bodyBuffer">包体,short开头</param>
		/// <returns>The cmd.</returns>
		public static int GetCmd(byte[] bodyBuffer)
		{
			// Reads the first two bytes as a signed 16-bit value; on a little-endian machine,
			// bytes EC 03 give 1004.
			cmdBytes = new byte[2];
			System.Array.Copy(bodyBuffer, 0, cmdBytes, 0, cmdBytes.Length);
			return NetUtils.Byte2Int(cmdBytes);
		}

        /// <summary>
        /// 根据CMD区分走那个网络连接
        /// </summary>
        /// <param name="msdata"></param>
        /// <param name="cmd"></param>
        public static void Send(MemoryStream msdata, short cmd)
        {
            // Every command goes to World.socket here.
            World.socket.Send(msdata, cmd);
        }

        public static void Send1(MemoryStream msdata, short cmd)
        {
            // Uses the fight socket when it is connected; otherwise logs and falls back to the
            // main socket.
            if (World.fightSocket.IsConnected())
            {
                World.fightSocket.Send(msdata, cmd);
                return;
            }
            else
            {
                OutLog.Error(null, "fight socket is net connect! cmd=" + cmd);
                World.socket.Send(msdata, cmd);
            }
        }

        public static void Send2(MemoryStream msdata, short cmd)
        {
            // Always the watch socket, with no connection check here.
            World.watchSocket.Send(msdata, cmd);
        }

        private static bool IsFightCmd(short cmd)
        {
            // Only command 1010 counts.
            return cmd == 1010;
        }

        private static bool IsWatchCmd(short cmd)
        {
            // Commands 1810 through 1899.
            return cmd >= 1810 && cmd < 1900;
        }

        /// <summary>
        /// byte数组转int
        /// </summary>
        /// <returns>The array2 int.</returns>
        /// <param name="data">Data.</param>
        /// <param name="startIndex">Start index.</param>
        public static int Byte2Int(byte[] data,int startIndex=0)
        {
            // Reads two bytes despite the name, sign-extended to int.
            return BitConverter.ToInt16(data,startIndex);
        }

        public static ushort Byte2UShort(byte[] data)
        {
            // Unsigned 16-bit value from bytes 0 and 1 in machine order; ResetBodyBuffer uses it
            // for length prefixes.
            return BitConverter.ToUInt16(data, 0);
        }

        /// <summary>
        /// 把一个int数字转化为byte数组
        /// </summary>
        /// <param name="src"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] Number2Bytes(int src, int len)
        {
            // Writes len bytes, lowest first, whatever the machine's byte order. Example: 1004
            // with len 2 gives EC 03, since 1004 = 3*256 + 236. For a negative src the % result is
            // negative, but & 0xff still keeps the low byte and >>= shifts in sign bits, so -1
            // gives FF in every byte.
            byte[] dest = new byte[len];
            for (short i = 0; i < len; i++)
            {
                int j = src % 256;
                dest[i] = (byte)(j & 0xff);    //0xff d是16进制标识符 1位=2byte   “与”运算符，两位同时为“1”，结果才为“1”，否则为0
                src >>= 8;
            }
            return dest;
        }

		private static void ReadStream(MemoryStream oldStream, uint offset)
		{
			// Moves Position only; it does not check against Length.
			oldStream.Position = oldStream.Position + offset;
		}

        static sbyte tempSByte;
        static byte tempByte;
		public static sbyte ReadByte(MemoryStream data ) {
            // Indexes GetBuffer directly, so the stream must expose its buffer, and the read can
            // go past Length into spare capacity.
            tempSByte = (sbyte)data.GetBuffer()[data.Position];
			ReadStream(data, sizeof(sbyte));
            return tempSByte;
		}

		public static byte ReadUByte(MemoryStream data) {
            tempByte = data.GetBuffer()[data.Position];
			ReadStream(data, sizeof(byte));
            return tempByte;

		}

        static short tempShort;
        static ushort tempUShort;
        static int tempInt;
        static uint tempUInt;
        static ulong tempULong;
		public static short ReadShort(MemoryStream data) {
            var buffers= data.GetBuffer();
            // At or past the end this returns 0 without moving, so a missing count reads as an
            // empty list or string.
            if (data.Position >= data.Length)
            {
                return 0;
            }
            tempShort = BitConverter.ToInt16(buffers, (int)data.Position);
			ReadStream(data, 2);
            return tempShort;
		}

		public static ushort ReadUShort(MemoryStream data) {
            var buffers = data.GetBuffer();
            // Unlike ReadShort, the wider readers do not check Length.
            tempUShort = BitConverter.ToUInt16(buffers, (int)data.Position);
			ReadStream(data, 2);
            return tempUShort;
		}

		public static int ReadInt(MemoryStream data) {
            var buffers = data.GetBuffer();
            tempInt = BitConverter.ToInt32(buffers, (int)data.Position);
			ReadStream(data, 4);
            return tempInt;
		}

		public static uint ReadUInt(MemoryStream data) {
            var buffers = data.GetBuffer();
            tempUInt = BitConverter.ToUInt32(buffers, (int)data.Position);
			ReadStream(data, 4);
            return tempUInt;
		}

		public static ulong ReadULong(MemoryStream data) {
            var buffers = data.GetBuffer();
            tempULong = BitConverter.ToUInt64(buffers, (int)data.Position);
			ReadStream(data, 8);
            return tempULong;

		}

        static string tempString;
		public static string ReadString(MemoryStream data) {

            // Byte length first, then that many UTF-8 bytes; the length counts bytes, not
            // characters.
            var tempLen = ReadShort(data);
            tempString = Encoding.UTF8.GetString(data.GetBuffer(), (int)data.Position, tempLen);

			ReadStream( data, (uint)tempLen );
            return tempString;
		}

		public static bool ReadBool(MemoryStream data) {
            tempByte = ReadUByte(data);
            // Any nonzero byte reads as true.
            return tempByte>0;
		}

		public static void ReadLoopBool( MemoryStream data, List< bool> _list ) {
			// Appends to the caller's list without clearing it; a zero or negative count adds
			// nothing.
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadBool( data ) );
			}
		}

		public static void ReadLoopUByte( MemoryStream data, List< byte> _list ) {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadUByte( data ) );
			}
		}

        public static void ReadLoopByte(MemoryStream data, List<sbyte> _list)
        {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadByte( data ) );
			}
		}

		public static void ReadLoopUShort( MemoryStream data, List< ushort> _list ) {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadUShort( data ) );
			}
		}

        public static void ReadLoopShort(MemoryStream data, List<short> _list)
        {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				 _list.Add ( ReadShort( data ) );
			}
		}

		public static void ReadLoopUInt( MemoryStream data, List< uint> _list ) {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadUInt( data ) );
			}
		}

		public static void ReadLoopULong( MemoryStream data, List< ulong> _list ) {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadULong( data ) );
			}
		}

        public static void ReadLoopInt(MemoryStream data, List<int> _list)
        {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				 _list.Add ( ReadInt( data ) );
			}
		}

		public static void ReadLoopString( MemoryStream data, List< string> _list ) {
			var tempLen = ReadShort( data );
			for ( int index = 0; index < tempLen; index++) {
				_list.Add ( ReadString( data ) );
			}
		}

        static byte[] tempBytes;
        public static void WriteByte(MemoryStream data, sbyte tmpvalue)
        {

            // The cast keeps the bits, so -1 is written as FF.
            tempBytes = new byte[] { (byte)tmpvalue };

			data.Write( tempBytes, 0, 1 );
		}


		public static void WriteUByte( MemoryStream data, byte tmpvalue ) {

			// Only the first of the short's two bytes is written, which holds the value on a
			// little-endian machine.
			data.Write( BitConverter.GetBytes( (short)tmpvalue ), 0, 1 );
		}

        public static void WriteShort(MemoryStream data, short tmpvalue)
        {

			// Machine byte order, matching ReadShort.
			data.Write( BitConverter.GetBytes( tmpvalue ), 0, 2 );
		}

		public static void WriteUShort( MemoryStream data, ushort tmpvalue ) {

			data.Write( BitConverter.GetBytes( tmpvalue ), 0, 2 );
		}

        public static void WriteInt(MemoryStream data, int tmpvalue)
        {

			data.Write( BitConverter.GetBytes( tmpvalue ), 0, 4 );
		}

		public static void WriteUInt( MemoryStream data, uint tmpvalue ) {

			data.Write( BitConverter.GetBytes( tmpvalue ), 0, 4 );
		}

        public static void WriteULong(MemoryStream data, ulong tmpvalue)
        {

			data.Write( BitConverter.GetBytes( tmpvalue ), 0, 8 );
		}

        public static void WriteBool(MemoryStream data, bool tmpvalue)
        {
            tempByte = tmpvalue ? (byte)1 : (byte)0;
			WriteUByte( data, tempByte );
		}

		public static void writeLoopBool( MemoryStream data, List< bool> list ) {

			// The count is cast to short, so it wraps above 32767: 40000 becomes -25536, which the
			// readers take as an empty list.
			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteBool( data, list[ i ] );
			}
		}

		public static void WriteLoopUByte( MemoryStream data, List< byte> list ) {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteUByte( data, list[ i ] );
			}
		}

        public static void WriteLoopByte(MemoryStream data, List<sbyte> list)
        {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteByte( data, list[ i ] );
			}
		}

		public static void WriteLoopUShort( MemoryStream data, List< ushort> list ) {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteUShort( data, list[ i ] );
			}
		}

		public static void WriteLoopShort( MemoryStream data, List< short> list ) {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteShort( data, list[ i ] );
			}
		}

		public static void WriteLoopUInt( MemoryStream data, List< uint> list ) {
            // A null list is written as count 0, so the reader gets an empty list; the other list
            // writers need a non-null list.
            if (list == null)
            {
                WriteShort(data, 0); 
            }
            else
            {
                WriteShort(data, (short)list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    WriteUInt(data, list[i]);
                }
            }
		}

		public static void WriteLoopInt( MemoryStream data, List< int> list ) {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteInt( data, list[ i ] );
			}
		}

		public static void WriteLoopULong( MemoryStream data, List< ulong> list ) {
            if (list == null)
            {
                WriteShort(data, 0);
            }
            else
            {
                WriteShort(data, (short)list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    WriteULong(data, list[i]);
                }
            }
		}

		public static void WriteLoopString( MemoryStream data, List< string> list ) {

			WriteShort( data, (short)list.Count );
			for ( int i = 0; i < list.Count; i++) {
				WriteString( data, list[ i ] );
			}
		}

        public static void WriteString(MemoryStream data, string _src)
        {

            // Null and empty both write length 0 and no bytes. Otherwise the UTF-8 bytes follow a
            // short length, which counts bytes: héllo is 5 characters but 6 bytes, so the prefix
            // is 6.
            MemoryStream tempMS = new MemoryStream();
            nowData = new byte[0] { };
            if (!string.IsNullOrEmpty(_src))
            {
                nowData = Encoding.UTF8.GetBytes(_src);
            }
            tempMS.Write(nowData, 0, nowData.Length);
            WriteShort(data, (short)nowData.Length);

            data.Write(tempMS.GetBuffer(), 0, (int)tempMS.Length);
        }
    }
}
