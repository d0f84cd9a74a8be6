// Part of the SQL Server stand-in (see Program.cs): builds a TDS token stream.
using System;
using System.IO;
using System.Text;

namespace SqlServer
{
    public class TokenWriter
    {
        // Latin1_General_CI_AS, the collation the login reports and every nvarchar column carries.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter writer;

        public TokenWriter()
        {
            writer = new BinaryWriter(buffer);
        }

        public byte[] ToArray() => buffer.ToArray();

        public TokenWriter U8(int value) { writer.Write((byte)value); return this; }
        public TokenWriter U16(int value) { writer.Write((ushort)value); return this; }
        public TokenWriter U16BigEndian(int value) => U8(value >> 8).U8(value);
        public TokenWriter U32(uint value) { writer.Write(value); return this; }
        public TokenWriter I32(int value) { writer.Write(value); return this; }
        public TokenWriter I64(long value) { writer.Write(value); return this; }
        public TokenWriter F64(double value) { writer.Write(value); return this; }
        public TokenWriter Bytes(byte[] value) { writer.Write(value); return this; }

        // Strings with their length in characters: one byte (B_VARCHAR) or two (US_VARCHAR).
        public TokenWriter BVarChar(string value) => U8(value.Length).Bytes(Encoding.Unicode.GetBytes(value));
        public TokenWriter UsVarChar(string value) => U16(value.Length).Bytes(Encoding.Unicode.GetBytes(value));

        // A token whose body is preceded by its length in two bytes.
        public TokenWriter Token(byte type, Action<TokenWriter> body)
        {
            var inner = new TokenWriter();
            body(inner);
            var bytes = inner.ToArray();
            return U8(type).U16(bytes.Length).Bytes(bytes);
        }

        // DONE, DONEPROC or DONEINPROC: status, current command, row count.
        public TokenWriter Done(byte type, int status, int command, long rowCount) => U8(type).U16(status).U16(command).I64(rowCount);
    }
}
