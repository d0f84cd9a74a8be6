// Part of the SQL Server stand-in (see Program.cs): one client connection, spoken in TDS 7.4.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
    public class Session
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, Rpc = 0x03, TabularResult = 0x04;
        private const int PacketSize = 4096;
        private static readonly Regex Identifier = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        private readonly TcpClient client;
        private readonly NpgsqlDataSource postgres;
        private NetworkStream stream;

        public Session(TcpClient client, NpgsqlDataSource postgres)
        {
            this.client = client;
            this.postgres = postgres;
        }

        public void Run()
        {
            using (client)
            {
                stream = client.GetStream();
                try
                {
                    for (var message = ReadMessage(out var type); message != null; message = ReadMessage(out type))
                    {
                        switch (type)
                        {
                            case PreLogin: Send(PreLoginResponse()); break;
                            // Every Login7 is answered with success, and the user name, password
                            // and requested database go unread; SQL Server, by contrast,
                            // authenticates the login.
                            case Login7: Send(LoginResponse()); break;
                            case Rpc: Send(Call(message)); break;
                            default: throw new NotSupportedException($"TDS message type 0x{type:X2} is not handled");
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is NotSupportedException)
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
        }

        // A message is one or more packets; the last has bit 0x01 in its status.
        private byte[] ReadMessage(out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(header))
                    return null;
                type = header[0];
                var body = new byte[(header[2] << 8 | header[3]) - header.Length];
                if (!ReadFully(body))
                    return null;
                message.Write(body);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadFully(byte[] buffer)
        {
            for (var read = 0; read < buffer.Length;)
            {
                var n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            const int room = PacketSize - 8;
            byte packetId = 1;
            var offset = 0;
            do
            {
                var length = Math.Min(room, payload.Length - offset);
                var last = offset + length == payload.Length;
                var total = length + 8;
                stream.Write(new byte[] { TabularResult, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 0, packetId++, 0 });
                stream.Write(payload, offset, length);
                offset += length;
            } while (offset < payload.Length);
        }

        private static byte[] PreLoginResponse()
        {
            var options = new (byte Token, byte[] Data)[]
            {
                (0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), // VERSION
                (0x01, new byte[] { 0x02 }),                   // ENCRYPTION: not supported
                (0x02, new byte[] { 0 }),                      // INSTOPT
                (0x03, new byte[0]),                           // THREADID
                (0x04, new byte[] { 0 }),                      // MARS: off
            };
            var w = new TokenWriter();
            var offset = options.Length * 5 + 1;
            foreach (var (token, data) in options)
            {
                w.U8(token).U16BigEndian(offset).U16BigEndian(data.Length);
                offset += data.Length;
            }
            w.U8(0xFF);
            foreach (var (_, data) in options)
                w.Bytes(data);
            return w.ToArray();
        }

        private static byte[] LoginResponse()
        {
            var w = new TokenWriter();
            // This stub always reports the database Rx, whereas SQL Server switches to the
            // database the login asked for.
            w.Token(0xE3, t => t.U8(1).BVarChar("Rx").BVarChar("master"));                  // ENVCHANGE database
            w.Token(0xE3, t => t.U8(7).U8(5).Bytes(TokenWriter.Collation).U8(0));           // ENVCHANGE collation
            w.Token(0xE3, t => t.U8(4).BVarChar(PacketSize.ToString()).BVarChar(PacketSize.ToString()));
            w.Token(0xAD, t => t.U8(1).Bytes(new byte[] { 0x74, 0, 0, 0x04 })                // LOGINACK, TDS 7.4
                                .BVarChar("SQL Server stand-in").Bytes(new byte[] { 15, 0, 0x07, 0xD0 }));
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        // An RPC message: ALL_HEADERS, the procedure name, option flags, then the parameters.
        private byte[] Call(byte[] message)
        {
            var r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            r.BaseStream.Position = r.ReadUInt32();
            var nameLength = r.ReadUInt16();
            if (nameLength == 0xFFFF)
                throw new NotSupportedException("procedures called by id are not handled");
            var procedure = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();
            var names = new List<string>();
            var values = new List<object>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                names.Add("p_" + Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)).TrimStart('@'));
                // Each parameter's status flags are read and dropped, so output parameters get no
                // value back; SQL Server returns them in RETURNVALUE tokens.
                r.ReadByte();
                values.Add(Values.Read(r));
            }
            var w = new TokenWriter();
            try
            {
                var parts = procedure.Split('.').Select(part => part.Trim('[', ']')).ToArray();
                if (!parts.Concat(names).All(Identifier.IsMatch))
                    throw new NotSupportedException($"{procedure} is not a stored-procedure call this stand-in can pass on");
                var arguments = names.Select((name, i) => $"{name} => ${i + 1}");
                Rows(w, $"select * from {string.Join(".", parts)}({string.Join(", ", arguments)})", values);
            }
            catch (Exception ex) when (ex is NpgsqlException || ex is NotSupportedException)
            {
                // Every failure becomes error 50000 with severity 16 and state 1, whereas SQL
                // Server sends the actual error's number, severity and state.
                w.Token(0xAA, t => t.I32(50000).U8(1).U8(16).UsVarChar(ex.Message).BVarChar("").BVarChar(procedure).I32(1));
                w.Done(0xFE, 0x02, 0, 0);
            }
            return w.ToArray();
        }

        private void Rows(TokenWriter w, string sql, List<object> values)
        {
            using var connection = postgres.OpenConnection();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var value in values)
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            using var reader = command.ExecuteReader();
            var columns = Enumerable.Range(0, reader.FieldCount).Select(i => (Name: reader.GetName(i), Type: reader.GetFieldType(i))).ToArray();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[columns.Length];
                reader.GetValues(row);
                rows.Add(row);
            }
            // A decimal column is sent with the largest scale its values have.
            var scales = columns.Select((c, i) => rows.Select(row => row[i]).OfType<decimal>().Select(d => (int)d.Scale).DefaultIfEmpty(0).Max()).ToArray();

            w.U8(0x81).U16(columns.Length);                                                   // COLMETADATA
            for (var i = 0; i < columns.Length; i++)
            {
                // Every column is flagged nullable, whereas SQL Server flags each column by its
                // real nullability.
                w.U32(0).U16(0x0001);
                Values.WriteType(w, columns[i].Type, (byte)scales[i]);
                w.BVarChar(columns[i].Name);
            }
            foreach (var row in rows)
            {
                w.U8(0xD1);                                                                   // ROW
                for (var i = 0; i < columns.Length; i++)
                    Values.Write(w, columns[i].Type, row[i] is DBNull ? null : row[i], (byte)scales[i]);
            }
            w.Done(0xFF, 0x11, 0xC1, rows.Count);                                             // DONEINPROC
            // The return status is always 0 here; SQL Server reports the value the procedure
            // returned.
            w.U8(0x79).I32(0);                                                                // RETURNSTATUS
            w.Done(0xFE, 0x10, 0, rows.Count);                                                // DONEPROC
        }
    }
}
