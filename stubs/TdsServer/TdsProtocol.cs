// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: TDS 7.4 packets, token writing and payload reading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace TdsServer
{
    public static class Tds
    {
        // packet types
        public const byte PktSqlBatch = 0x01;
        public const byte PktRpc = 0x03;
        public const byte PktReply = 0x04;
        public const byte PktAttention = 0x06;
        public const byte PktTransMgr = 0x0E;
        public const byte PktLogin7 = 0x10;
        public const byte PktPrelogin = 0x12;

        // packet status bits
        public const byte StatusEom = 0x01;
        public const byte StatusResetConnection = 0x08;
        public const byte StatusResetConnectionSkipTran = 0x10;

        // tokens
        public const byte TokReturnStatus = 0x79;
        public const byte TokColMetadata = 0x81;
        public const byte TokError = 0xAA;
        public const byte TokInfo = 0xAB;
        public const byte TokLoginAck = 0xAD;
        public const byte TokRow = 0xD1;
        public const byte TokEnvChange = 0xE3;
        public const byte TokDone = 0xFD;
        public const byte TokDoneProc = 0xFE;
        public const byte TokDoneInProc = 0xFF;

        // DONE status
        public const ushort DoneFinal = 0x0000;
        public const ushort DoneMore = 0x0001;
        public const ushort DoneError = 0x0002;
        public const ushort DoneCount = 0x0010;
        public const ushort DoneAttn = 0x0020;

        // data types
        public const byte TypeNull = 0x1F;
        public const byte TypeInt1 = 0x30;
        public const byte TypeBit = 0x32;
        public const byte TypeInt2 = 0x34;
        public const byte TypeInt4 = 0x38;
        public const byte TypeDateTim4 = 0x3A;
        public const byte TypeFlt4 = 0x3B;
        public const byte TypeMoney = 0x3C;
        public const byte TypeDateTime = 0x3D;
        public const byte TypeFlt8 = 0x3E;
        public const byte TypeMoney4 = 0x7A;
        public const byte TypeInt8 = 0x7F;
        public const byte TypeGuid = 0x24;
        public const byte TypeIntN = 0x26;
        public const byte TypeDateN = 0x28;
        public const byte TypeTimeN = 0x29;
        public const byte TypeDateTime2N = 0x2A;
        public const byte TypeDateTimeOffsetN = 0x2B;
        public const byte TypeBitN = 0x68;
        public const byte TypeDecimalN = 0x6A;
        public const byte TypeNumericN = 0x6C;
        public const byte TypeFltN = 0x6D;
        public const byte TypeMoneyN = 0x6E;
        public const byte TypeDateTimN = 0x6F;
        public const byte TypeImage = 0x22;
        public const byte TypeText = 0x23;
        public const byte TypeNText = 0x63;
        public const byte TypeBigVarBin = 0xA5;
        public const byte TypeBigVarChr = 0xA7;
        public const byte TypeBigBinary = 0xAD;
        public const byte TypeBigChar = 0xAF;
        public const byte TypeNVarChar = 0xE7;
        public const byte TypeNChar = 0xEF;
        public const byte TypeXml = 0xF1;

        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    }

    /// <summary>Builds the payload of one reply message.</summary>
    public sealed class TdsOut
    {
        readonly MemoryStream ms = new MemoryStream();

        public long Length => ms.Length;
        public byte[] ToArray() => ms.ToArray();

        public void Byte(byte b) => ms.WriteByte(b);
        public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
        public void Bytes(byte[] b, int off, int len) => ms.Write(b, off, len);
        public void UShort(int v) { ms.WriteByte((byte)v); ms.WriteByte((byte)(v >> 8)); }
        public void UShortBE(int v) { ms.WriteByte((byte)(v >> 8)); ms.WriteByte((byte)v); }
        public void Int(int v) { for (int i = 0; i < 4; i++) ms.WriteByte((byte)(v >> (8 * i))); }
        public void UInt(uint v) { for (int i = 0; i < 4; i++) ms.WriteByte((byte)(v >> (8 * i))); }
        public void Long(long v) { for (int i = 0; i < 8; i++) ms.WriteByte((byte)(v >> (8 * i))); }
        public void ULong(ulong v) { for (int i = 0; i < 8; i++) ms.WriteByte((byte)(v >> (8 * i))); }
        public void Ucs2(string s) { var b = Encoding.Unicode.GetBytes(s); ms.Write(b, 0, b.Length); }

        /// <summary>B_VARCHAR: byte char count + UCS-2.</summary>
        public void BVarChar(string s)
        {
            s ??= "";
            if (s.Length > 255) s = s.Substring(0, 255);
            Byte((byte)s.Length);
            Ucs2(s);
        }

        /// <summary>US_VARCHAR: ushort char count + UCS-2.</summary>
        public void UsVarChar(string s)
        {
            s ??= "";
            if (s.Length > 65535) s = s.Substring(0, 65535);
            UShort(s.Length);
            Ucs2(s);
        }

        /// <summary>Patch a ushort length written earlier at position pos.</summary>
        public void PatchUShort(long pos, int v)
        {
            long save = ms.Position;
            ms.Position = pos;
            UShort(v);
            ms.Position = save;
        }

        public long Position => ms.Position;

        // ---- tokens

        public void EnvChangeStrings(byte type, string newValue, string oldValue)
        {
            Byte(Tds.TokEnvChange);
            long at = Position;
            UShort(0);
            Byte(type);
            BVarChar(newValue);
            BVarChar(oldValue);
            PatchUShort(at, (int)(Position - at - 2));
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(Tds.TokEnvChange);
            long at = Position;
            UShort(0);
            Byte(type);
            Byte((byte)(newValue?.Length ?? 0));
            if (newValue != null) Bytes(newValue);
            Byte((byte)(oldValue?.Length ?? 0));
            if (oldValue != null) Bytes(oldValue);
            PatchUShort(at, (int)(Position - at - 2));
        }

        public void Message(byte token, int number, byte state, byte cls, string text, string server, string proc, int line)
        {
            Byte(token);
            long at = Position;
            UShort(0);
            Int(number);
            Byte(state);
            Byte(cls);
            UsVarChar(text);
            BVarChar(server);
            BVarChar(proc);
            Int(line);
            PatchUShort(at, (int)(Position - at - 2));
        }

        public void Error(int number, string text, byte cls = 16, byte state = 1) =>
            Message(Tds.TokError, number, state, cls, text, "QUADAVAN", "", 1);

        public void Info(int number, string text) =>
            Message(Tds.TokInfo, number, 2, 0, text, "QUADAVAN", "", 1);

        public void LoginAck()
        {
            Byte(Tds.TokLoginAck);
            long at = Position;
            UShort(0);
            Byte(1);                                  // interface: SQL_TSQL
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            BVarChar("Microsoft SQL Server");
            Bytes(new byte[] { 0x0B, 0x00, 0x08, 0x34 }); // 11.0.2100
            PatchUShort(at, (int)(Position - at - 2));
        }

        public void Done(byte token, ushort status, ushort curCmd, long rowCount)
        {
            Byte(token);
            UShort(status);
            UShort(curCmd);
            Long(rowCount);
        }

        public void ReturnStatus(int value)
        {
            Byte(Tds.TokReturnStatus);
            Int(value);
        }
    }

    /// <summary>Reads a request payload.</summary>
    public sealed class TdsIn
    {
        public readonly byte[] Buf;
        public int Pos;

        public TdsIn(byte[] buf, int pos = 0) { Buf = buf; Pos = pos; }

        public int Remaining => Buf.Length - Pos;
        void Need(int n) { if (Pos + n > Buf.Length) throw new InvalidDataException("TDS request is shorter than its content says"); }

        public byte Byte() { Need(1); return Buf[Pos++]; }
        public ushort UShort() { Need(2); var v = (ushort)(Buf[Pos] | (Buf[Pos + 1] << 8)); Pos += 2; return v; }
        public int Int() { Need(4); var v = BitConverter.ToInt32(Buf, Pos); Pos += 4; return v; }
        public uint UInt() { Need(4); var v = BitConverter.ToUInt32(Buf, Pos); Pos += 4; return v; }
        public ulong ULong() { Need(8); var v = BitConverter.ToUInt64(Buf, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { Need(n); var b = new byte[n]; Array.Copy(Buf, Pos, b, 0, n); Pos += n; return b; }
        public string Ucs2(int chars) { Need(chars * 2); var s = Encoding.Unicode.GetString(Buf, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Ucs2(Byte());
        public string UsVarChar() => Ucs2(UShort());

        /// <summary>ALL_HEADERS: returns the transaction descriptor, if any.</summary>
        public long AllHeaders()
        {
            int start = Pos;
            uint total = UInt();
            long descriptor = 0;
            while (Pos < start + total)
            {
                int hstart = Pos;
                uint hlen = UInt();
                ushort htype = UShort();
                if (htype == 2 && hlen >= 14) descriptor = (long)BitConverter.ToUInt64(Buf, Pos);
                Pos = hstart + (int)hlen;
            }
            Pos = start + (int)total;
            return descriptor;
        }
    }

    /// <summary>Where a connection's requests come from and its replies go: the TCP stream itself (TdsStream), or one
    /// MARS session multiplexed on it (SmpSession).</summary>
    public interface ITdsChannel
    {
        /// <summary>Read one message (all packets up to EOM). Returns false at end of stream.</summary>
        bool ReadMessage(out byte type, out byte firstStatus, out byte[] payload);

        /// <summary>Send a message split into packets of at most the negotiated packet size.</summary>
        void Send(byte type, byte[] payload);
    }

    public static class TdsPackets
    {
        /// <summary>A message as TDS packets (8-byte header each, EOM on the last) of at most packetSize bytes.</summary>
        public static List<byte[]> Split(byte type, byte[] payload, int packetSize, ushort spid, ref byte packetId)
        {
            var list = new List<byte[]>();
            int max = Math.Max(512, packetSize) - 8;
            int off = 0;
            do
            {
                int n = Math.Min(max, payload.Length - off);
                bool last = off + n >= payload.Length;
                int len = n + 8;
                var p = new byte[len];
                p[0] = type;
                p[1] = last ? Tds.StatusEom : (byte)0;
                p[2] = (byte)(len >> 8);
                p[3] = (byte)len;
                p[4] = (byte)(spid >> 8);
                p[5] = (byte)spid;
                p[6] = packetId++;
                p[7] = 0;
                Array.Copy(payload, off, p, 8, n);
                list.Add(p);
                off += n;
            } while (off < payload.Length);
            return list;
        }
    }

    /// <summary>One TDS connection's packets (without MARS, and before MARS starts after the login).</summary>
    public sealed class TdsStream : ITdsChannel
    {
        readonly NetworkStream net;
        public int PacketSize = 4096;
        byte packetId = 1;
        public ushort Spid = 51;

        public TdsStream(NetworkStream net) { this.net = net; }

        /// <summary>Read one message (all packets up to EOM). Returns false at end of stream.</summary>
        public bool ReadMessage(out byte type, out byte firstStatus, out byte[] payload)
        {
            type = 0;
            firstStatus = 0;
            payload = null;
            var body = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExact(header, 8)) return false;
                int len = (header[2] << 8) | header[3];
                if (len < 8) throw new InvalidDataException("bad TDS packet length " + len);
                var data = new byte[len - 8];
                if (!ReadExact(data, data.Length)) return false;
                if (first)
                {
                    type = header[0];
                    firstStatus = header[1];
                    first = false;
                }
                body.Write(data, 0, data.Length);
                if ((header[1] & Tds.StatusEom) != 0) break;
            }
            payload = body.ToArray();
            return true;
        }

        bool ReadExact(byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = net.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        /// <summary>Send a message split into packets of at most PacketSize bytes.</summary>
        public void Send(byte type, byte[] payload)
        {
            var packets = new MemoryStream();
            foreach (var p in TdsPackets.Split(type, payload, PacketSize, Spid, ref packetId)) packets.Write(p, 0, p.Length);
            net.Write(packets.GetBuffer(), 0, (int)packets.Length);
            net.Flush();
        }
    }
}
