// Stand-in for Microsoft SQL Server, for the tests and the example only: a small TDS 7.4 server on
// 127.0.0.1 that answers the pre-login, the login and the parameterized commands (sp_executesql RPCs)
// that Microsoft.Data.SqlClient sends for the providers' raw queries, and runs each statement on a
// SQLite database. No encryption, no SQL batches, no transactions: only what the library's calls use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandIn : IDisposable
    {
        private const int MaxPacket = 4096;
        private readonly string _sqliteConnectionString;
        private readonly TcpListener _listener;

        /// <summary>
        /// Starts listening on 127.0.0.1 on a free port
        /// </summary>
        /// <param name="sqliteConnectionString">The SQLite database the statements run on</param>
        public SqlServerStandIn(string sqliteConnectionString)
        {
            _sqliteConnectionString = sqliteConnectionString;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptClients);
        }

        public int Port { get; }

        /// <summary>
        /// A SqlClient connection string that reaches this server
        /// </summary>
        public string ConnectionString => $"Server=127.0.0.1,{Port};User ID=sa;Password=standin;Encrypt=false";

        public void Dispose()
        {
            _listener.Stop();
        }

        private async Task AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var db = new SqliteConnection(_sqliteConnectionString))
            {
                try
                {
                    db.Open();
                    NetworkStream stream = client.GetStream();
                    byte type;
                    byte[] message;
                    while (ReadMessage(stream, out type, out message))
                    {
                        switch (type)
                        {
                            case 0x12: Send(stream, PreLoginReply()); break;
                            // Every login succeeds whatever the user and password, because the
                            // message is never read. SQL Server, by contrast, checks the
                            // credentials.
                            case 0x10: Send(stream, LoginReply()); break;
                            case 0x03: Send(stream, Rpc(db, message)); break;
                            // An attention (cancel) packet closes the connection here, whereas SQL
                            // Server acknowledges it and keeps the session.
                            default: return;
                        }
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        private static bool ReadMessage(Stream stream, out byte type, out byte[] message)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(stream, header, 8))
                {
                    message = null;
                    return false;
                }
                type = header[0];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(stream, payload, payload.Length))
                {
                    message = null;
                    return false;
                }
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message = body.ToArray();
                    return true;
                }
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] message)
        {
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(MaxPacket - 8, message.Length - offset);
                bool last = offset + length == message.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(message, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < message.Length);
        }

        private static byte[] PreLoginReply()
        {
            // option table: VERSION, ENCRYPTION, INSTOPT, MARS; then 0xFF and the data
            return new byte[]
            {
                0x00, 0, 21, 0, 6,
                0x01, 0, 27, 0, 1,
                0x02, 0, 28, 0, 1,
                0x04, 0, 29, 0, 1,
                0xFF,
                0x10, 0x00, 0x0F, 0xA0, 0x00, 0x00,
                0x02,
                0x00,
                0x00
            };
        }

        private static byte[] LoginReply()
        {
            var reply = new BinaryWriter(new MemoryStream());
            reply.Write(new byte[] { 0xE3, 0x08, 0x00, 0x07, 0x05, 0x09, 0x04, 0xD0, 0x00, 0x34, 0x00 });
            const string program = "SqlServerStandIn";
            reply.Write((byte)0xAD);
            reply.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            reply.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(reply, program);
            reply.Write(new byte[] { 0x10, 0x00, 0x00, 0x00 });
            WriteDone(reply, 0xFD, 0x0000, 0x0000, 0);
            return ((MemoryStream)reply.BaseStream).ToArray();
        }

        private static byte[] Rpc(SqliteConnection db, byte[] message)
        {
            var request = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            request.BaseStream.Position = request.ReadUInt32();
            // The procedure id is read but never checked, so any RPC runs its first parameter as
            // the statement. SQL Server instead runs the procedure that was named.
            request.ReadUInt16(); // 0xFFFF: the procedure goes by id
            request.ReadUInt16(); // 10: sp_executesql
            request.ReadUInt16(); // option flags

            string statement = null;
            var parameters = new List<KeyValuePair<string, object>>();
            while (request.BaseStream.Position < request.BaseStream.Length)
            {
                string name = new string(request.ReadChars(request.ReadByte()));
                request.ReadByte(); // status
                object value = ReadValue(request);
                if (statement == null)
                {
                    statement = (string)value;
                }
                else if (name.Length > 0)
                {
                    parameters.Add(new KeyValuePair<string, object>(name, value));
                }
            }

            var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            try
            {
                Execute(db, statement, parameters, reply);
            }
            catch (SqliteException e)
            {
                // Only SQLite errors become an error reply. Other exceptions, such as an
                // unsupported parameter type, end the connection with no reply, where SQL Server
                // would return an error.
                reply.BaseStream.SetLength(0);
                WriteError(reply, e.Message);
            }
            return ((MemoryStream)reply.BaseStream).ToArray();
        }

        private static object ReadValue(BinaryReader request)
        {
            byte type = request.ReadByte();
            switch (type)
            {
                case 0xE7: // NVARCHAR
                    request.ReadUInt16(); // max length
                    request.ReadBytes(5); // collation
                    ushort length = request.ReadUInt16();
                    return length == 0xFFFF ? null : Encoding.Unicode.GetString(request.ReadBytes(length));
                case 0x26: // INTN
                    request.ReadByte(); // max length
                    switch (request.ReadByte())
                    {
                        case 0: return null;
                        case 4: return (long)request.ReadInt32();
                        default: return request.ReadInt64();
                    }
                default:
                    // Only nvarchar and integer parameters are read here, while SQL Server accepts
                    // every parameter type.
                    throw new NotSupportedException($"TDS type 0x{type:X2} is not served by the stand-in");
            }
        }

        private static void Execute(SqliteConnection db, string statement, List<KeyValuePair<string, object>> parameters, BinaryWriter reply)
        {
            sqlite3_stmt handle;
            Check(db, raw.sqlite3_prepare_v2(db.Handle, statement, out handle));
            using (handle)
            {
                foreach (var parameter in parameters)
                {
                    int index = raw.sqlite3_bind_parameter_index(handle, parameter.Key);
                    if (parameter.Value is long)
                    {
                        raw.sqlite3_bind_int64(handle, index, (long)parameter.Value);
                    }
                    else if (parameter.Value != null)
                    {
                        raw.sqlite3_bind_text(handle, index, (string)parameter.Value);
                    }
                }

                int columns = raw.sqlite3_column_count(handle);
                if (columns == 0)
                {
                    Check(db, raw.sqlite3_step(handle));
                    string verb = statement.TrimStart().Split(' ')[0].ToUpperInvariant();
                    // Statements other than INSERT and DELETE are all reported as UPDATE, whereas
                    // SQL Server reports the command that actually ran.
                    ushort curCmd = (ushort)(verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : 0xC5);
                    WriteDone(reply, 0xFF, 0x0011, curCmd, raw.sqlite3_changes(db.Handle));
                    WriteReturnStatusAndDoneProc(reply, curCmd);
                    return;
                }

                // the result column types follow the declared types of the SQLite columns
                var types = new ColumnType[columns];
                reply.Write((byte)0x81);
                reply.Write((ushort)columns);
                for (int i = 0; i < columns; i++)
                {
                    string declared = (raw.sqlite3_column_decltype(handle, i).utf8_to_string() ?? "").ToUpperInvariant();
                    // Result types come only from the declared SQLite type. INT gives bigint, BLOB
                    // gives varbinary(max), and anything else, text included, is sent as a 4-byte
                    // int. SQL Server returns each column in its own type.
                    types[i] = declared.Contains("INT") ? ColumnType.BigInt : declared.Contains("BLOB") ? ColumnType.VarBinaryMax : ColumnType.Int;
                    reply.Write(0); // user type
                    reply.Write((ushort)0x0001); // nullable
                    switch (types[i])
                    {
                        case ColumnType.BigInt: reply.Write(new byte[] { 0x26, 0x08 }); break;
                        case ColumnType.Int: reply.Write(new byte[] { 0x26, 0x04 }); break;
                        default: reply.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
                    }
                    WriteBVarChar(reply, raw.sqlite3_column_name(handle, i).utf8_to_string());
                }

                long rows = 0;
                int rc;
                while ((rc = raw.sqlite3_step(handle)) == raw.SQLITE_ROW)
                {
                    rows++;
                    reply.Write((byte)0xD1);
                    for (int i = 0; i < columns; i++)
                    {
                        WriteColumnValue(reply, types[i], handle, i);
                    }
                }
                Check(db, rc);
                WriteDone(reply, 0xFF, 0x0011, 0xC1, rows);
                WriteReturnStatusAndDoneProc(reply, 0xC1);
            }
        }

        private static void Check(SqliteConnection db, int rc)
        {
            if (rc != raw.SQLITE_OK && rc != raw.SQLITE_DONE && rc != raw.SQLITE_ROW)
            {
                throw new SqliteException(raw.sqlite3_errmsg(db.Handle).utf8_to_string(), rc);
            }
        }

        private enum ColumnType
        {
            Int,
            BigInt,
            VarBinaryMax
        }

        private static void WriteColumnValue(BinaryWriter reply, ColumnType type, sqlite3_stmt handle, int column)
        {
            bool isNull = raw.sqlite3_column_type(handle, column) == raw.SQLITE_NULL;
            switch (type)
            {
                case ColumnType.BigInt:
                    reply.Write((byte)(isNull ? 0 : 8));
                    if (!isNull) reply.Write(raw.sqlite3_column_int64(handle, column));
                    break;
                case ColumnType.Int:
                    reply.Write((byte)(isNull ? 0 : 4));
                    if (!isNull) reply.Write(raw.sqlite3_column_int(handle, column));
                    break;
                default:
                    if (isNull)
                    {
                        reply.Write(ulong.MaxValue);
                        break;
                    }
                    byte[] bytes = raw.sqlite3_column_blob(handle, column).ToArray();
                    reply.Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        reply.Write(bytes.Length);
                        reply.Write(bytes);
                    }
                    reply.Write(0);
                    break;
            }
        }

        private static void WriteError(BinaryWriter reply, string message)
        {
            var token = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            // Every failure carries the same error number and class whatever SQLite reported,
            // whereas SQL Server errors carry their own numbers.
            token.Write(50000);
            token.Write((byte)1); // state
            token.Write((byte)16); // class
            token.Write((ushort)message.Length);
            token.Write(Encoding.Unicode.GetBytes(message));
            WriteBVarChar(token, "SqlServerStandIn");
            WriteBVarChar(token, "");
            token.Write(1); // line
            byte[] body = ((MemoryStream)token.BaseStream).ToArray();
            reply.Write((byte)0xAA);
            reply.Write((ushort)body.Length);
            reply.Write(body);
            WriteDone(reply, 0xFE, 0x0002, 0x0000, 0);
        }

        private static void WriteReturnStatusAndDoneProc(BinaryWriter reply, ushort curCmd)
        {
            reply.Write((byte)0x79);
            reply.Write(0);
            WriteDone(reply, 0xFE, 0x0000, curCmd, 0);
        }

        private static void WriteDone(BinaryWriter reply, byte token, ushort status, ushort curCmd, long rows)
        {
            reply.Write(token);
            reply.Write(status);
            reply.Write(curCmd);
            reply.Write(rows);
        }

        private static void WriteBVarChar(BinaryWriter writer, string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
