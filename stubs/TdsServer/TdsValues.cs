// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: RPC parameter values (TDS → Npgsql) and result columns (PostgreSQL → TDS types SqlClient expects).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace TdsServer
{
    public sealed class RpcParam
    {
        public string Name;         // "@name" (lower case), or "" for unnamed
        public byte Status;
        public byte TdsType;
        public NpgsqlDbType DbType;
        public object Value;        // DBNull.Value for NULL
        public bool IsString;       // bound as "unknown" so PostgreSQL takes the type from its context
    }

    public static class TdsParams
    {
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        static Encoding ansi;

        static Encoding Ansi
        {
            get
            {
                if (ansi == null)
                {
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    try { ansi = Encoding.GetEncoding(1252); } catch (Exception) { ansi = Encoding.Latin1; }
                }
                return ansi;
            }
        }

        public static RpcParam Read(TdsIn r)
        {
            var p = new RpcParam();
            p.Name = r.BVarChar().ToLowerInvariant();
            p.Status = r.Byte();
            byte type = r.Byte();
            p.TdsType = type;
            object v = DBNull.Value;
            NpgsqlDbType t;
            switch (type)
            {
                case Tds.TypeNull: t = NpgsqlDbType.Unknown; p.IsString = true; break;
                case Tds.TypeInt1: t = NpgsqlDbType.Smallint; v = (short)r.Byte(); break;
                case Tds.TypeBit: t = NpgsqlDbType.Boolean; v = r.Byte() != 0; break;
                case Tds.TypeInt2: t = NpgsqlDbType.Smallint; v = (short)r.UShort(); break;
                case Tds.TypeInt4: t = NpgsqlDbType.Integer; v = r.Int(); break;
                case Tds.TypeInt8: t = NpgsqlDbType.Bigint; v = (long)r.ULong(); break;
                case Tds.TypeFlt4: t = NpgsqlDbType.Real; v = BitConverter.ToSingle(r.Bytes(4), 0); break;
                case Tds.TypeFlt8: t = NpgsqlDbType.Double; v = BitConverter.ToDouble(r.Bytes(8), 0); break;
                case Tds.TypeDateTime: t = NpgsqlDbType.Timestamp; v = DateTime8(r.Bytes(8)); break;
                case Tds.TypeDateTim4: t = NpgsqlDbType.Timestamp; v = DateTime4(r.Bytes(4)); break;
                case Tds.TypeMoney: t = NpgsqlDbType.Numeric; v = Money8(r.Bytes(8)); break;
                case Tds.TypeMoney4: t = NpgsqlDbType.Numeric; v = (decimal)r.Int() / 10000m; break;

                case Tds.TypeIntN:
                    {
                        int max = r.Byte();
                        t = max == 8 ? NpgsqlDbType.Bigint : max == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                        int len = r.Byte();
                        if (len == 1) v = (short)r.Byte();
                        else if (len == 2) v = (short)r.UShort();
                        else if (len == 4) v = r.Int();
                        else if (len == 8) v = (long)r.ULong();
                        break;
                    }
                case Tds.TypeBitN:
                    {
                        r.Byte();
                        t = NpgsqlDbType.Boolean;
                        int len = r.Byte();
                        if (len > 0) v = r.Bytes(len)[0] != 0;
                        break;
                    }
                case Tds.TypeFltN:
                    {
                        int max = r.Byte();
                        t = max == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double;
                        int len = r.Byte();
                        if (len == 4) v = BitConverter.ToSingle(r.Bytes(4), 0);
                        else if (len == 8) v = BitConverter.ToDouble(r.Bytes(8), 0);
                        break;
                    }
                case Tds.TypeMoneyN:
                    {
                        r.Byte();
                        t = NpgsqlDbType.Numeric;
                        int len = r.Byte();
                        if (len == 4) v = (decimal)r.Int() / 10000m;
                        else if (len == 8) v = Money8(r.Bytes(8));
                        break;
                    }
                case Tds.TypeDateTimN:
                    {
                        r.Byte();
                        t = NpgsqlDbType.Timestamp;
                        int len = r.Byte();
                        if (len == 8) v = DateTime8(r.Bytes(8));
                        else if (len == 4) v = DateTime4(r.Bytes(4));
                        break;
                    }
                case Tds.TypeDecimalN:
                case Tds.TypeNumericN:
                    {
                        r.Byte();               // max length
                        r.Byte();               // precision
                        int scale = r.Byte();
                        t = NpgsqlDbType.Numeric;
                        int len = r.Byte();
                        if (len > 0)
                        {
                            byte sign = r.Byte();
                            var mant = r.Bytes(len - 1);
                            v = ToDecimal(new BigInteger(mant, isUnsigned: true), scale, sign == 0);
                        }
                        break;
                    }
                case Tds.TypeGuid:
                    {
                        r.Byte();
                        t = NpgsqlDbType.Uuid;
                        int len = r.Byte();
                        if (len == 16) v = new Guid(r.Bytes(16));
                        break;
                    }
                case Tds.TypeDateN:
                    {
                        t = NpgsqlDbType.Date;
                        int len = r.Byte();
                        if (len == 3) v = new DateTime(Days3(r.Bytes(3)) * TimeSpan.TicksPerDay);
                        break;
                    }
                case Tds.TypeTimeN:
                    {
                        int scale = r.Byte();
                        t = NpgsqlDbType.Time;
                        int len = r.Byte();
                        if (len > 0) v = new TimeSpan(TimeTicks(r.Bytes(len), scale));
                        break;
                    }
                case Tds.TypeDateTime2N:
                    {
                        int scale = r.Byte();
                        t = NpgsqlDbType.Timestamp;
                        int len = r.Byte();
                        if (len > 0)
                        {
                            var b = r.Bytes(len);
                            int tl = len - 3;
                            long ticks = TimeTicks(Sub(b, 0, tl), scale);
                            long days = Days3(Sub(b, tl, 3));
                            v = new DateTime(days * TimeSpan.TicksPerDay + ticks, DateTimeKind.Unspecified);
                        }
                        break;
                    }
                case Tds.TypeDateTimeOffsetN:
                    {
                        int scale = r.Byte();
                        t = NpgsqlDbType.TimestampTz;
                        int len = r.Byte();
                        if (len > 0)
                        {
                            var b = r.Bytes(len);
                            int tl = len - 5;
                            long ticks = TimeTicks(Sub(b, 0, tl), scale);
                            long days = Days3(Sub(b, tl, 3));
                            v = new DateTime(days * TimeSpan.TicksPerDay + ticks, DateTimeKind.Utc);
                        }
                        break;
                    }
                case Tds.TypeNVarChar:
                case Tds.TypeNChar:
                case Tds.TypeBigVarChr:
                case Tds.TypeBigChar:
                    {
                        int max = r.UShort();
                        r.Bytes(5);                         // collation
                        bool unicode = type == Tds.TypeNVarChar || type == Tds.TypeNChar;
                        byte[] data = max == 0xFFFF ? ReadPlp(r) : ReadUShortLen(r);
                        if (data != null) v = unicode ? Encoding.Unicode.GetString(data) : Ansi.GetString(data);
                        t = NpgsqlDbType.Unknown;
                        p.IsString = true;
                        break;
                    }
                case Tds.TypeBigVarBin:
                case Tds.TypeBigBinary:
                    {
                        int max = r.UShort();
                        byte[] data = max == 0xFFFF ? ReadPlp(r) : ReadUShortLen(r);
                        if (data != null) v = data;
                        t = NpgsqlDbType.Bytea;
                        break;
                    }
                case Tds.TypeText:
                case Tds.TypeNText:
                case Tds.TypeImage:
                    {
                        r.UInt();                           // max length
                        if (type != Tds.TypeImage) r.Bytes(5);
                        uint len = r.UInt();
                        if (len != 0xFFFFFFFF)
                        {
                            var data = r.Bytes((int)len);
                            v = type == Tds.TypeImage ? data : type == Tds.TypeNText ? Encoding.Unicode.GetString(data) : (object)Ansi.GetString(data);
                        }
                        t = type == Tds.TypeImage ? NpgsqlDbType.Bytea : NpgsqlDbType.Unknown;
                        p.IsString = type != Tds.TypeImage;
                        break;
                    }
                case Tds.TypeXml:
                    {
                        byte schema = r.Byte();
                        if (schema != 0) throw new InvalidDataException("typed xml parameters are not supported");
                        var data = ReadPlp(r);
                        if (data != null) v = Encoding.Unicode.GetString(data);
                        t = NpgsqlDbType.Unknown;
                        p.IsString = true;
                        break;
                    }
                default:
                    throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2") + " is not supported by the SQL Server stand-in");
            }
            p.DbType = t;
            p.Value = v;
            return p;
        }

        static byte[] Sub(byte[] b, int off, int len) { var r = new byte[len]; Array.Copy(b, off, r, 0, len); return r; }

        static byte[] ReadUShortLen(TdsIn r)
        {
            int len = r.UShort();
            return len == 0xFFFF ? null : r.Bytes(len);
        }

        public static byte[] ReadPlp(TdsIn r)
        {
            ulong total = r.ULong();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            var ms = new MemoryStream();
            while (true)
            {
                uint chunk = r.UInt();
                if (chunk == 0) break;
                ms.Write(r.Bytes((int)chunk), 0, (int)chunk);
            }
            return ms.ToArray();
        }

        static DateTime DateTime8(byte[] b)
        {
            int days = BitConverter.ToInt32(b, 0);
            uint t300 = BitConverter.ToUInt32(b, 4);
            return Base1900.AddDays(days).AddTicks((long)Math.Round(t300 * (TimeSpan.TicksPerSecond / 300.0)));
        }

        static DateTime DateTime4(byte[] b)
        {
            int days = BitConverter.ToUInt16(b, 0);
            int minutes = BitConverter.ToUInt16(b, 2);
            return Base1900.AddDays(days).AddMinutes(minutes);
        }

        static decimal Money8(byte[] b)
        {
            long hi = BitConverter.ToInt32(b, 0);
            long lo = BitConverter.ToUInt32(b, 4);
            return (decimal)((hi << 32) | lo) / 10000m;
        }

        static long Days3(byte[] b) => b[0] | (b[1] << 8) | (b[2] << 16);

        static long TimeTicks(byte[] b, int scale)
        {
            long v = 0;
            for (int i = b.Length - 1; i >= 0; i--) v = (v << 8) | b[i];
            for (int s = scale; s < 7; s++) v *= 10;
            return v;
        }

        public static decimal ToDecimal(BigInteger mantissa, int scale, bool negative)
        {
            while (scale > 28) { mantissa /= 10; scale--; }
            if (mantissa.GetBitLength() <= 96)
            {
                var bytes = new byte[12];
                mantissa.TryWriteBytes(bytes, out _, isUnsigned: true);
                int lo = BitConverter.ToInt32(bytes, 0), mid = BitConverter.ToInt32(bytes, 4), hi = BitConverter.ToInt32(bytes, 8);
                return new decimal(lo, mid, hi, negative, (byte)scale);
            }
            var s = mantissa.ToString(CultureInfo.InvariantCulture);
            if (scale > 0) s = s.PadLeft(scale + 1, '0').Insert(s.PadLeft(scale + 1, '0').Length - scale, ".");
            return decimal.Parse((negative ? "-" : "") + s, CultureInfo.InvariantCulture);
        }
    }

    public enum ColKind { Int2, Int4, Int8, Bit, Decimal, Flt4, Flt8, DateTime, DateTime2, Time, NVarChar, VarBinary, Guid }

    public sealed class ResultColumn
    {
        public string Name;
        public ColKind Kind;
        public string PgType;
        public int Precision = 38, Scale = -1;   // decimal; Scale -1: from the values
        public bool Plp;
        public bool OutOfDateTimeRange;          // a value before 1753: the column goes as datetime2(7)
    }

    /// <summary>A buffered PostgreSQL result set written as COLMETADATA + ROW tokens.</summary>
    public static class TdsResults
    {
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        static readonly DateTime MinDateTime = new DateTime(1753, 1, 1);
        static readonly Regex Facets = new Regex(@"\((\d+)(?:\s*,\s*(\d+))?\)");

        public static ResultColumn[] Columns(NpgsqlDataReader rd, IDictionary<string, string> names)
        {
            var cols = new ResultColumn[rd.FieldCount];
            for (int i = 0; i < cols.Length; i++)
            {
                var c = new ResultColumn();
                string label = rd.GetName(i);
                c.Name = label == "?column?" ? "" : names != null && names.TryGetValue(label, out var orig) ? orig : label;
                string internalName;
                try { internalName = rd.GetPostgresType(i).InternalName; }
                catch (Exception) { internalName = "text"; }
                string display = "";
                try { display = rd.GetDataTypeName(i); } catch (Exception) { }
                c.PgType = internalName;
                switch (internalName)
                {
                    case "int2": c.Kind = ColKind.Int2; break;
                    case "int4": c.Kind = ColKind.Int4; break;
                    case "int8":
                    case "oid":
                    case "xid":
                        c.Kind = ColKind.Int8; break;
                    case "bool": c.Kind = ColKind.Bit; break;
                    case "numeric":
                    case "money":
                        c.Kind = ColKind.Decimal;
                        var m = Facets.Match(display);
                        if (internalName == "numeric" && m.Success)
                        {
                            c.Precision = Math.Min(38, int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
                            c.Scale = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                            c.Scale = Math.Min(c.Scale, Math.Min(c.Precision, 28));
                        }
                        else if (internalName == "money") { c.Precision = 19; c.Scale = 2; }
                        break;
                    case "float4": c.Kind = ColKind.Flt4; break;
                    case "float8": c.Kind = ColKind.Flt8; break;
                    case "timestamp":
                    case "timestamptz":
                    case "date":
                        c.Kind = ColKind.DateTime; break;
                    case "time": c.Kind = ColKind.Time; break;
                    case "bytea": c.Kind = ColKind.VarBinary; break;
                    case "uuid": c.Kind = ColKind.Guid; break;
                    default: c.Kind = ColKind.NVarChar; break;
                }
                cols[i] = c;
            }
            return cols;
        }

        public static object ReadValue(NpgsqlDataReader rd, int i, ResultColumn c)
        {
            if (rd.IsDBNull(i)) return null;
            switch (c.Kind)
            {
                case ColKind.Int2: return rd.GetInt16(i);
                case ColKind.Int4: return rd.GetInt32(i);
                case ColKind.Int8: return c.PgType == "int8" ? rd.GetInt64(i) : Convert.ToInt64(rd.GetValue(i), CultureInfo.InvariantCulture);
                case ColKind.Bit: return rd.GetBoolean(i);
                case ColKind.Decimal:
                    try { return rd.GetDecimal(i); }
                    catch (OverflowException) { return (decimal)rd.GetDouble(i); }
                    catch (InvalidCastException) { return (decimal)rd.GetDouble(i); }
                case ColKind.Flt4: return rd.GetFloat(i);
                case ColKind.Flt8: return rd.GetDouble(i);
                case ColKind.DateTime:
                    {
                        var d = rd.GetDateTime(i);
                        if (d.Kind == DateTimeKind.Utc) d = d.ToLocalTime();
                        if (d < MinDateTime) c.OutOfDateTimeRange = true;
                        return DateTime.SpecifyKind(d, DateTimeKind.Unspecified);
                    }
                case ColKind.Time: return rd.GetTimeSpan(i);
                case ColKind.VarBinary: return rd.GetFieldValue<byte[]>(i);
                case ColKind.Guid: return rd.GetGuid(i);
                default:
                    {
                        object v;
                        try { v = rd.GetValue(i); }
                        catch (Exception) { v = rd.GetFieldValue<string>(i); }
                        return v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
                    }
            }
        }

        /// <summary>Settle what depends on the values: decimal scale (when the type had no typmod), PLP for long texts.</summary>
        public static void Finish(ResultColumn[] cols, List<object[]> rows)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                var c = cols[i];
                if (c.Kind == ColKind.DateTime && c.OutOfDateTimeRange) c.Kind = ColKind.DateTime2;
                if (c.Kind == ColKind.Decimal && c.Scale < 0)
                {
                    int s = 0;
                    foreach (var r in rows)
                        if (r[i] is decimal d) s = Math.Max(s, d.Scale);
                    c.Scale = s;
                    c.Precision = 38;
                }
                else if (c.Kind == ColKind.NVarChar)
                {
                    foreach (var r in rows)
                        if (r[i] is string s && s.Length > 4000) { c.Plp = true; break; }
                }
                else if (c.Kind == ColKind.VarBinary)
                {
                    foreach (var r in rows)
                        if (r[i] is byte[] b && b.Length > 8000) { c.Plp = true; break; }
                }
            }
        }

        static int DecimalLength(int precision) => precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;

        public static void WriteMetadata(TdsOut o, ResultColumn[] cols)
        {
            o.Byte(Tds.TokColMetadata);
            o.UShort(cols.Length);
            foreach (var c in cols)
            {
                o.UInt(0);          // user type
                o.UShort(0x0001);    // nullable
                switch (c.Kind)
                {
                    case ColKind.Int2: o.Byte(Tds.TypeIntN); o.Byte(2); break;
                    case ColKind.Int4: o.Byte(Tds.TypeIntN); o.Byte(4); break;
                    case ColKind.Int8: o.Byte(Tds.TypeIntN); o.Byte(8); break;
                    case ColKind.Bit: o.Byte(Tds.TypeBitN); o.Byte(1); break;
                    case ColKind.Decimal:
                        o.Byte(Tds.TypeDecimalN);
                        o.Byte((byte)DecimalLength(c.Precision));
                        o.Byte((byte)c.Precision);
                        o.Byte((byte)c.Scale);
                        break;
                    case ColKind.Flt4: o.Byte(Tds.TypeFltN); o.Byte(4); break;
                    case ColKind.Flt8: o.Byte(Tds.TypeFltN); o.Byte(8); break;
                    case ColKind.DateTime: o.Byte(Tds.TypeDateTimN); o.Byte(8); break;
                    case ColKind.DateTime2: o.Byte(Tds.TypeDateTime2N); o.Byte(7); break;
                    case ColKind.Time: o.Byte(Tds.TypeTimeN); o.Byte(7); break;
                    case ColKind.Guid: o.Byte(Tds.TypeGuid); o.Byte(16); break;
                    case ColKind.VarBinary:
                        o.Byte(Tds.TypeBigVarBin);
                        o.UShort(c.Plp ? 0xFFFF : 8000);
                        break;
                    default:
                        o.Byte(Tds.TypeNVarChar);
                        o.UShort(c.Plp ? 0xFFFF : 8000);
                        o.Bytes(Tds.Collation);
                        break;
                }
                o.BVarChar(c.Name);
            }
        }

        public static void WriteRow(TdsOut o, ResultColumn[] cols, object[] row)
        {
            o.Byte(Tds.TokRow);
            for (int i = 0; i < cols.Length; i++)
            {
                var c = cols[i];
                object v = row[i];
                switch (c.Kind)
                {
                    case ColKind.Int2:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(2); o.UShort((short)v); break;
                    case ColKind.Int4:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(4); o.Int((int)v); break;
                    case ColKind.Int8:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(8); o.Long((long)v); break;
                    case ColKind.Bit:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(1); o.Byte((bool)v ? (byte)1 : (byte)0); break;
                    case ColKind.Decimal:
                        if (v == null) { o.Byte(0); break; }
                        WriteDecimal(o, (decimal)v, c.Precision, c.Scale); break;
                    case ColKind.Flt4:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(4); o.Bytes(BitConverter.GetBytes((float)v)); break;
                    case ColKind.Flt8:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(8); o.Bytes(BitConverter.GetBytes((double)v)); break;
                    case ColKind.DateTime:
                        if (v == null) { o.Byte(0); break; }
                        WriteDateTime(o, (DateTime)v); break;
                    case ColKind.DateTime2:
                        if (v == null) { o.Byte(0); break; }
                        {
                            var d = (DateTime)v;
                            o.Byte(8);
                            WriteUInt40(o, d.TimeOfDay.Ticks);
                            long days = d.Date.Ticks / TimeSpan.TicksPerDay;
                            o.Byte((byte)days); o.Byte((byte)(days >> 8)); o.Byte((byte)(days >> 16));
                        }
                        break;
                    case ColKind.Time:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(5); WriteUInt40(o, ((TimeSpan)v).Ticks % TimeSpan.TicksPerDay); break;
                    case ColKind.Guid:
                        if (v == null) { o.Byte(0); break; }
                        o.Byte(16); o.Bytes(((Guid)v).ToByteArray()); break;
                    case ColKind.VarBinary:
                        WriteBytes(o, c.Plp, (byte[])v); break;
                    default:
                        WriteBytes(o, c.Plp, v == null ? null : Encoding.Unicode.GetBytes((string)v)); break;
                }
            }
        }

        static void WriteUInt40(TdsOut o, long v)
        {
            for (int i = 0; i < 5; i++) o.Byte((byte)(v >> (8 * i)));
        }

        static void WriteBytes(TdsOut o, bool plp, byte[] b)
        {
            if (plp)
            {
                if (b == null) { o.ULong(0xFFFFFFFFFFFFFFFF); return; }
                o.ULong((ulong)b.Length);
                if (b.Length > 0) { o.UInt((uint)b.Length); o.Bytes(b); }
                o.UInt(0);
                return;
            }
            if (b == null) { o.UShort(0xFFFF); return; }
            o.UShort(b.Length);
            o.Bytes(b);
        }

        static void WriteDateTime(TdsOut o, DateTime d)
        {
            int days = (d.Date - Base1900).Days;
            long t300 = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond, MidpointRounding.AwayFromZero);
            if (t300 >= 300L * 86400) { days++; t300 = 0; }
            o.Byte(8);
            o.Int(days);
            o.UInt((uint)t300);
        }

        static void WriteDecimal(TdsOut o, decimal d, int precision, int scale)
        {
            int[] bits = decimal.GetBits(d);
            bool negative = (bits[3] & unchecked((int)0x80000000)) != 0;
            int vs = (bits[3] >> 16) & 0xFF;
            var mant = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
            if (vs < scale) mant *= BigInteger.Pow(10, scale - vs);
            else if (vs > scale)
            {
                var div = BigInteger.Pow(10, vs - scale);
                var q = BigInteger.DivRem(mant, div, out var rem);
                if (rem * 2 >= div) q += 1;   // round half away from zero
                mant = q;
            }
            int len = DecimalLength(precision);
            var bytes = new byte[len - 1];
            if (!mant.TryWriteBytes(bytes, out _, isUnsigned: true))
            {
                // does not fit the declared precision: send what fits in 16 bytes (the client checks nothing else)
                bytes = new byte[16];
                mant.TryWriteBytes(bytes, out _, isUnsigned: true);
                len = 17;
            }
            o.Byte((byte)len);
            o.Byte(negative && !mant.IsZero ? (byte)0 : (byte)1);
            o.Bytes(bytes);
        }
    }
}
