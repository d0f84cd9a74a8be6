// Part of the SQL Server stand-in (see Program.cs): parameter values read from an RPC call and
// column values written into rows, in the TDS types System.Data.SqlClient sends and accepts.
using System;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    public static class Values
    {
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        // TYPE_INFO followed by the value; null where the value is NULL.
        public static object Read(BinaryReader r)
        {
            var type = r.ReadByte();
            if (type == 0xE7)                                          // nvarchar
            {
                var maxLength = r.ReadUInt16();
                r.ReadBytes(TokenWriter.Collation.Length);
                if (maxLength == 0xFFFF)
                    return ReadChunked(r);
                var length = r.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            }
            byte scale = 0;
            r.ReadByte();                                              // the type's length
            if (type == 0x6C || type == 0x6A)
                scale = r.ReadBytes(2)[1];                             // precision, scale
            var size = r.ReadByte();
            if (size == 0)
                return null;
            switch (type)
            {
                case 0x24:                                             // uniqueidentifier
                    return new Guid(r.ReadBytes(16));
                case 0x26:                                             // int
                    return size switch { 1 => (int)r.ReadByte(), 2 => (int)r.ReadInt16(), 4 => r.ReadInt32(), _ => (object)r.ReadInt64() };
                case 0x68:                                             // bit
                    return r.ReadByte() != 0;
                case 0x6C:
                case 0x6A:                                             // decimal, numeric
                    var positive = r.ReadByte() == 1;
                    var mantissa = new byte[16];
                    r.ReadBytes(size - 1).CopyTo(mantissa, 0);
                    return new decimal(BitConverter.ToInt32(mantissa, 0), BitConverter.ToInt32(mantissa, 4), BitConverter.ToInt32(mantissa, 8), !positive, scale);
                case 0x6F:                                             // datetime
                    var days = r.ReadInt32();
                    return Epoch.AddDays(days).AddTicks(r.ReadUInt32() * 100000L / 3);
                // Parameters of any other type, such as float, varchar or date, are refused here,
                // while SQL Server accepts them.
                default:
                    throw new NotSupportedException($"parameter type 0x{type:X2} is not handled");
            }
        }

        // A max-length value: total length, then chunks each with its length, 0 at the end.
        private static string ReadChunked(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return null;
            var text = new MemoryStream();
            for (var chunk = r.ReadUInt32(); chunk != 0; chunk = r.ReadUInt32())
                text.Write(r.ReadBytes((int)chunk));
            return Encoding.Unicode.GetString(text.ToArray());
        }

        public static void WriteType(TokenWriter w, Type type, byte scale)
        {
            // Every string column is declared as nvarchar of 8000 bytes whatever its length, short
            // columns go out as int, float columns as 8-byte float, and decimal columns with
            // precision 38, where SQL Server sends each column's own declared type, length and
            // precision.
            if (type == typeof(string))
                w.U8(0xE7).U16(8000).Bytes(TokenWriter.Collation);
            else if (type == typeof(Guid))
                w.U8(0x24).U8(16);
            else if (type == typeof(bool))
                w.U8(0x68).U8(1);
            else if (type == typeof(short) || type == typeof(int))
                w.U8(0x26).U8(4);
            else if (type == typeof(long))
                w.U8(0x26).U8(8);
            else if (type == typeof(decimal))
                w.U8(0x6A).U8(17).U8(38).U8(scale);
            else if (type == typeof(DateTime))
                w.U8(0x6F).U8(8);
            else if (type == typeof(float) || type == typeof(double))
                w.U8(0x6D).U8(8);
            else
                throw new NotSupportedException($"column type {type.Name} is not handled");
        }

        public static void Write(TokenWriter w, Type type, object value, byte scale)
        {
            if (type == typeof(string))
            {
                var text = value == null ? null : Encoding.Unicode.GetBytes((string)value);
                if (text == null)
                    w.U16(0xFFFF);
                else
                    w.U16(text.Length).Bytes(text);
            }
            else if (value == null)
                w.U8(0);
            else if (value is Guid guid)
                w.U8(16).Bytes(guid.ToByteArray());
            else if (value is bool flag)
                w.U8(1).U8(flag ? 1 : 0);
            else if (value is short || value is int)
                w.U8(4).I32(Convert.ToInt32(value));
            else if (value is long number)
                w.U8(8).I64(number);
            else if (value is decimal amount)
            {
                var bits = decimal.GetBits(amount);
                var unscaled = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                var mantissa = new byte[16];
                (unscaled * BigInteger.Pow(10, scale - amount.Scale)).ToByteArray(isUnsigned: true).CopyTo(mantissa, 0);
                w.U8(17).U8(amount < 0 ? 0 : 1).Bytes(mantissa);
            }
            else if (value is DateTime time)
                w.U8(8).I32((time.Date - Epoch).Days).U32((uint)Math.Round(time.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
            else
                w.U8(8).F64(Convert.ToDouble(value));
        }
    }
}
