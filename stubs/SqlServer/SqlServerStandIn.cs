// Stand-in for SQL Server, which can't be had here. It speaks as much TDS 7.4 on 127.0.0.1 as
// Mono's System.Data.SqlClient needs (no encryption, no MARS), keeps each database in a SQLite
// file of a data folder, stores "create procedure" bodies, and knows procedure Singup_CustomerMast.
// Start: mono SqlServer.exe [port, default 14330] [data folder, default data]
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ElectroNotify.Stubs
{
    public class SqlServerStandIn
    {
        static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        // SQL_Latin1_General_CP1_CI_AS: code page 1252 for varchar values.
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        // PRELOGIN answer: version 13.0.2000, encryption not supported, instance ok, MARS off.
        static readonly byte[] PreLogin = { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 13, 0, 7, 0xD0, 0, 0, 2, 0, 0 };
        const string SignUpColumns = "ReffCode, SID, CustName, CustCity, CountryCode, CountryShortCode, WhatsAppNo, Email, LaptopPlaceName, MinBattery, MaxBattery, chkEletricity, chkBattery, chkInternet";
        readonly string dataFolder;

        public SqlServerStandIn(string dataFolder)
        {
            this.dataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
        }

        public static void Main(string[] args)
        {
            int port = new SqlServerStandIn(args.Length > 1 ? args[1] : "data").Start(args.Length > 0 ? int.Parse(args[0]) : 14330);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on 127.0.0.1 (port 0 takes a free one) and returns the port.</summary>
        public int Start(int port)
        {
            SqliteFunction.RegisterFunction(typeof(PatIndex));
            SqliteFunction.RegisterFunction(typeof(Len));
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => new Session(dataFolder, client).Run()) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        class Column
        {
            public string Name;
            public byte Type;
            public int Size;
            public bool Output;
            public object Value;
        }

        class Session
        {
            readonly string dataFolder;
            readonly TcpClient client;
            readonly Stream net;
            readonly MemoryStream buffer = new MemoryStream();
            readonly BinaryWriter w;
            SqliteConnection db;
            long transaction;

            public Session(string dataFolder, TcpClient client)
            {
                this.dataFolder = dataFolder;
                this.client = client;
                net = client.GetStream();
                w = new BinaryWriter(buffer, Encoding.Unicode);
            }

            public void Run()
            {
                try
                {
                    while (true)
                    {
                        byte[] p;
                        byte type = Receive(out p);
                        try
                        {
                            Handle(type, p);
                        }
                        catch (Exception ex)
                        {
                            buffer.SetLength(0);
                            Error(ex.Message);
                        }
                        Send();
                    }
                }
                catch (Exception)
                {
                    // The client has gone.
                }
                finally
                {
                    if (db != null) db.Dispose();
                    client.Close();
                }
            }

            void Handle(byte type, byte[] p)
            {
                if (type == 0x12)
                {
                    w.Write(PreLogin);
                    return;
                }
                if (type == 0x10)
                {
                    // LOGIN7: the database name's offset and length stand at byte 68.
                    string name = Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, 68), BitConverter.ToUInt16(p, 70) * 2);
                    // User name and password are never checked, an empty name opens master.db, and
                    // any other name gets its own new SQLite file; SQL Server would refuse a wrong
                    // login or a database that does not exist.
                    db = new SqliteConnection("Data Source=" + Path.Combine(dataFolder, (name == "" ? "master" : name) + ".db") + ";Default Timeout=30");
                    db.Open();
                    Exec("create table if not exists sys_procedures(name text primary key collate nocase, body text)");
                    EnvChange(7, Collation, new byte[0]);
                    byte[] prog = Encoding.Unicode.GetBytes("SQL Server stand-in");
                    w.Write((byte)0xAD);
                    w.Write((ushort)(10 + prog.Length));
                    w.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(prog.Length / 2) });
                    w.Write(prog);
                    w.Write(new byte[] { 13, 0, 0x07, 0xD0 });
                    Done(0xFD, 0, 0);
                    return;
                }
                if (type == 0x06)
                {
                    // An attention only gets its acknowledgement, because each request has already
                    // run to its end before the next one is read; SQL Server would cancel the
                    // running request.
                    Done(0xFD, 0x20, 0);
                    return;
                }
                // SQL batch, RPC and transaction-manager requests open with ALL_HEADERS.
                BinaryReader r = new BinaryReader(new MemoryStream(p), Encoding.Unicode);
                r.BaseStream.Position = BitConverter.ToInt32(p, 0);
                if (type == 0x01)
                    Batch(Encoding.Unicode.GetString(r.ReadBytes(p.Length)));
                else if (type == 0x03)
                    Rpc(r);
                else if (type == 0x0E)
                    TransactionRequest(r.ReadUInt16());
                else
                    throw new NotSupportedException("TDS packet type " + type);
            }

            void Batch(string sql)
            {
                // Only a batch that starts with create procedure is stored, and its parameter list
                // is dropped. A name that already exists is silently replaced, whereas SQL Server
                // refuses to create an existing procedure and compiles the body as T-SQL.
                Match proc = Regex.Match(sql, @"^\s*create\s+proc(edure)?\s+\[?([\w.]+?)\]?(\s.*?)?\bas\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (proc.Success)
                {
                    Exec("insert or replace into sys_procedures(name, body) values(@name, @body)", "@name", proc.Groups[2].Value, "@body", proc.Groups[4].Value);
                    Done(0xFD, 0, 0);
                    return;
                }
                // Apart from turning a leading select top N into SQLite's limit, the batch text
                // goes to SQLite unchanged, so T-SQL that SQLite does not know fails here even
                // though SQL Server would run it.
                sql = Regex.Replace(sql, @"^\s*select\s+top\s+(\d+)\s+(.*?)\s*;?\s*$", "select $2 limit $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Results(new SqliteCommand(sql, db), 0xFD);
            }

            void Rpc(BinaryReader r)
            {
                int length = r.ReadUInt16();
                // A procedure sent by number gets a name such as #10, which sys_procedures never
                // holds, so the call always fails here; SQL Server would run its system procedure
                // with that number.
                string name = length == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(length * 2));
                name = name.Replace("[", "").Replace("]", "");
                r.ReadUInt16();
                List<Column> parameters = new List<Column>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    string parameter = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    bool output = (r.ReadByte() & 1) != 0;
                    Column c = ReadType(r);
                    c.Name = parameter;
                    c.Output = output;
                    c.Value = ReadValue(r, c);
                    parameters.Add(c);
                }
                if (name.Equals("Singup_CustomerMast", StringComparison.OrdinalIgnoreCase))
                    SignUp(parameters.ToDictionary(c => c.Name, StringComparer.OrdinalIgnoreCase));
                else
                {
                    string body = Exec("select body from sys_procedures where name = @name", "@name", name) as string;
                    if (body == null)
                        throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                    // The body runs as SQLite SQL with only the parameters the caller sent. It
                    // uses none of the declared types or defaults, and output parameters go back
                    // with the values they came in with, where a SQL Server procedure could set
                    // them.
                    SqliteCommand cmd = new SqliteCommand(body, db);
                    foreach (Column c in parameters)
                        cmd.Parameters.AddWithValue(c.Name, c.Value);
                    Results(cmd, 0xFF);
                }
                w.Write((byte)0x79);
                w.Write(0);
                for (int i = 0; i < parameters.Count; i++)
                {
                    Column c = parameters[i];
                    if (!c.Output)
                        continue;
                    w.Write((byte)0xAC);
                    w.Write((ushort)i);
                    BVarChar(c.Name);
                    w.Write((byte)1);
                    w.Write(0);
                    w.Write((ushort)1);
                    WriteType(c);
                    WriteValue(c, c.Value);
                }
                Done(0xFE, 0, 0);
            }

            /// <summary>
            /// Procedure Singup_CustomerMast: stores the customer under a new merchant id, unless the
            /// WhatsApp number is already signed up.
            /// </summary>
            void SignUp(Dictionary<string, Column> a)
            {
                Exec("create table if not exists CustomerMast(MerchId text, " + SignUpColumns + ")");
                string number = Convert.ToString(a["@WhatsAppNo"].Value);
                if (Convert.ToInt32(Exec("select count(*) from CustomerMast where WhatsAppNo = @number", "@number", number)) > 0)
                {
                    a["@ErrorCode"].Value = 1;
                    a["@ErrorMsg"].Value = "WhatsApp number " + number + " is already signed up.";
                    return;
                }
                string merchId = "EN" + Convert.ToInt64(Exec("select ifnull(max(rowid), 0) + 1 from CustomerMast")).ToString("D5");
                SqliteCommand insert = new SqliteCommand("insert into CustomerMast(MerchId, " + SignUpColumns + ") values(@_MerchId, @" + SignUpColumns.Replace(", ", ", @") + ")", db);
                foreach (Column c in a.Values)
                    insert.Parameters.AddWithValue(c.Name, c.Value);
                insert.Parameters["@_MerchId"].Value = merchId;
                insert.ExecuteNonQuery();
                a["@_MerchId"].Value = merchId;
                a["@ErrorCode"].Value = 0;
                a["@ErrorMsg"].Value = "";
                a["@Message"].Value = "Customer " + a["@CustName"].Value + " is signed up with merchant id " + merchId + ".";
            }

            void TransactionRequest(int request)
            {
                byte[] descriptor = BitConverter.GetBytes(transaction);
                // Only begin, commit and rollback of one SQLite transaction are handled, and any
                // other transaction request throws, where SQL Server would accept it.
                if (request == 5)
                {
                    Exec("begin");
                    EnvChange(8, BitConverter.GetBytes(++transaction), new byte[0]);
                }
                else if (request == 7 || request == 8)
                {
                    Exec(request == 7 ? "commit" : "rollback");
                    EnvChange((byte)(request == 7 ? 9 : 10), new byte[0], descriptor);
                }
                else
                    throw new NotSupportedException("Transaction request " + request);
                Done(0xFD, 0, 0);
            }

            /// <summary>Sends each result set of the command, then the rows it changed.</summary>
            void Results(SqliteCommand cmd, byte done)
            {
                long changes = Convert.ToInt64(Exec("select total_changes()"));
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0)
                            continue;
                        List<object[]> rows = new List<object[]>();
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            rows.Add(values);
                        }
                        w.Write((byte)0x81);
                        w.Write((ushort)reader.FieldCount);
                        Column[] columns = new Column[reader.FieldCount];
                        for (int i = 0; i < columns.Length; i++)
                        {
                            columns[i] = ColumnOf(reader.GetName(i), rows.Select(row => row[i]).Where(v => !(v is DBNull)).ToList());
                            w.Write(0);
                            w.Write((ushort)1);
                            WriteType(columns[i]);
                            BVarChar(columns[i].Name);
                        }
                        foreach (object[] row in rows)
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < columns.Length; i++)
                                WriteValue(columns[i], row[i]);
                        }
                        Done(done, 0x11, rows.Count);
                    } while (reader.NextResult());
                }
                Done(done, (ushort)(done == 0xFD ? 0x10 : 0x11), Convert.ToInt64(Exec("select total_changes()")) - changes);
            }

            /// <summary>
            /// SQL Server sends each column's declared type; here the type is guessed from the
            /// first non-null value instead. Whole numbers become 4 bytes when every value fits in
            /// 32 bits and 8 bytes otherwise, and a column with no non-null value is sent as text.
            /// </summary>
            static Column ColumnOf(string name, List<object> values)
            {
                object v = values.FirstOrDefault();
                if (v is long || v is int || v is short || v is byte)
                    return new Column { Name = name, Type = 0x26, Size = values.All(x => Convert.ToInt64(x) == Convert.ToInt32(x)) ? 4 : 8 };
                if (v is double || v is float || v is decimal)
                    return new Column { Name = name, Type = 0x6D, Size = 8 };
                if (v is bool)
                    return new Column { Name = name, Type = 0x68, Size = 1 };
                return new Column { Name = name, Type = 0xE7, Size = 0xFFFF };
            }

            static bool IsText(Column c)
            {
                return c.Type == 0xE7 || c.Type == 0xEF || c.Type == 0xA7 || c.Type == 0xAF;
            }

            // nvarchar and nchar carry UTF-16, varchar and char the collation's code page.
            static Encoding TextEncoding(Column c)
            {
                return c.Type == 0xE7 || c.Type == 0xEF ? Encoding.Unicode : Ansi;
            }

            static Column ReadType(BinaryReader r)
            {
                Column c = new Column { Type = r.ReadByte() };
                if (c.Type == 0x26 || c.Type == 0x68 || c.Type == 0x6D)
                    c.Size = r.ReadByte();
                else if (IsText(c))
                {
                    c.Size = r.ReadUInt16();
                    r.ReadBytes(5);
                }
                else
                    throw new NotSupportedException("Parameter type 0x" + c.Type.ToString("X2"));
                return c;
            }

            void WriteType(Column c)
            {
                w.Write(c.Type);
                if (IsText(c))
                {
                    w.Write((ushort)c.Size);
                    w.Write(Collation);
                }
                else
                    w.Write((byte)c.Size);
            }

            static object ReadValue(BinaryReader r, Column c)
            {
                if (!IsText(c))
                {
                    int n = r.ReadByte();
                    if (n == 0)
                        return DBNull.Value;
                    if (c.Type == 0x68)
                        return r.ReadByte() != 0;
                    if (c.Type == 0x6D)
                        return n == 4 ? r.ReadSingle() : r.ReadDouble();
                    return n == 1 ? r.ReadByte() : n == 2 ? r.ReadInt16() : n == 4 ? (object)r.ReadInt32() : r.ReadInt64();
                }
                MemoryStream bytes = new MemoryStream();
                if (c.Size == 0xFFFF)
                {
                    // PLP: total length (all ones for null), then chunks up to a zero length.
                    if (r.ReadUInt64() == ulong.MaxValue)
                        return DBNull.Value;
                    for (int n = r.ReadInt32(); n > 0; n = r.ReadInt32())
                        bytes.Write(r.ReadBytes(n), 0, n);
                }
                else
                {
                    int n = r.ReadUInt16();
                    if (n == 0xFFFF)
                        return DBNull.Value;
                    bytes.Write(r.ReadBytes(n), 0, n);
                }
                return TextEncoding(c).GetString(bytes.ToArray());
            }

            void WriteValue(Column c, object v)
            {
                bool isNull = v == null || v is DBNull;
                if (!IsText(c))
                {
                    w.Write((byte)(isNull ? 0 : c.Size));
                    if (isNull)
                        return;
                    if (c.Type == 0x68)
                        w.Write(Convert.ToBoolean(v));
                    else if (c.Type == 0x6D && c.Size == 4)
                        w.Write(Convert.ToSingle(v));
                    else if (c.Type == 0x6D)
                        w.Write(Convert.ToDouble(v));
                    else if (c.Size == 1)
                        w.Write(Convert.ToByte(v));
                    else if (c.Size == 2)
                        w.Write(Convert.ToInt16(v));
                    else if (c.Size == 4)
                        w.Write(Convert.ToInt32(v));
                    else
                        w.Write(Convert.ToInt64(v));
                    return;
                }
                byte[] bytes = isNull ? null : TextEncoding(c).GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                if (c.Size != 0xFFFF)
                {
                    w.Write((ushort)(isNull ? 0xFFFF : bytes.Length));
                    if (!isNull)
                        w.Write(bytes);
                    return;
                }
                // PLP: total length (all ones for null), one chunk, then a zero length.
                w.Write(isNull ? ulong.MaxValue : (ulong)bytes.Length);
                if (isNull)
                    return;
                if (bytes.Length > 0)
                {
                    w.Write(bytes.Length);
                    w.Write(bytes);
                }
                w.Write(0);
            }

            object Exec(string sql, params object[] namesAndValues)
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, db))
                {
                    for (int i = 0; i < namesAndValues.Length; i += 2)
                        cmd.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                    return cmd.ExecuteScalar();
                }
            }

            void EnvChange(byte type, byte[] newValue, byte[] oldValue)
            {
                w.Write((byte)0xE3);
                w.Write((ushort)(3 + newValue.Length + oldValue.Length));
                w.Write(type);
                w.Write((byte)newValue.Length);
                w.Write(newValue);
                w.Write((byte)oldValue.Length);
                w.Write(oldValue);
            }

            void Done(byte token, ushort status, long count)
            {
                w.Write(token);
                w.Write(status);
                w.Write((ushort)0);
                w.Write(count);
            }

            void Error(string message)
            {
                byte[] text = Encoding.Unicode.GetBytes(message);
                w.Write((byte)0xAA);
                w.Write((ushort)(14 + text.Length));
                // Every failure comes back with this same error number and severity and the
                // exception's message, where SQL Server sends a number and severity that tell the
                // errors apart.
                w.Write(50000);
                w.Write(new byte[] { 1, 16 });
                w.Write((ushort)message.Length);
                w.Write(text);
                w.Write(new byte[6]);
                Done(0xFD, 2, 0);
            }

            void BVarChar(string s)
            {
                w.Write((byte)s.Length);
                w.Write(Encoding.Unicode.GetBytes(s));
            }

            byte Receive(out byte[] payload)
            {
                MemoryStream message = new MemoryStream();
                byte[] header = new byte[8];
                do
                {
                    Fill(header);
                    byte[] part = new byte[(header[2] << 8 | header[3]) - 8];
                    Fill(part);
                    message.Write(part, 0, part.Length);
                } while ((header[1] & 1) == 0);
                payload = message.ToArray();
                return header[0];
            }

            void Fill(byte[] b)
            {
                for (int at = 0, n; at < b.Length; at += n)
                    if ((n = net.Read(b, at, b.Length - at)) == 0)
                        throw new IOException("The client closed the connection.");
            }

            /// <summary>Sends what was written as one tabular-result message, in packets of up to 4096 bytes.</summary>
            void Send()
            {
                byte[] data = buffer.ToArray();
                buffer.SetLength(0);
                byte id = 1;
                // Packets are always cut at 4096 bytes, whatever packet size the client asked for
                // in LOGIN7; SQL Server would use the size agreed at login.
                for (int at = 0; at < data.Length || at == 0; at += 4088)
                {
                    int n = Math.Min(4088, data.Length - at);
                    bool last = at + n >= data.Length;
                    net.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 51, id++, 0 }, 0, 8);
                    net.Write(data, at, n);
                    if (last)
                        break;
                }
            }
        }

        /// <summary>T-SQL's PATINDEX: the 1-based start of the LIKE pattern in the text, or 0.</summary>
        [SqliteFunction(Name = "PATINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class PatIndex : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                string pattern = Convert.ToString(args[0]);
                string regex = Regex.Replace(pattern.StartsWith("%") ? pattern.Substring(1) : pattern, @"\[[^\]]*\]|%|_|[^\[%_]+",
                    t => t.Value == "%" ? ".*" : t.Value == "_" ? "." : t.Value[0] == '[' ? t.Value : Regex.Escape(t.Value));
                Match m = Regex.Match(Convert.ToString(args[1]), (pattern.StartsWith("%") ? "" : "^") + regex + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return m.Success ? m.Index + 1 : 0;
            }
        }

        /// <summary>T-SQL's LEN: the length without trailing blanks.</summary>
        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Len : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? null : (object)Convert.ToString(args[0]).TrimEnd(' ').Length;
            }
        }
    }
}
