// A stand-in for SQL Server, which can't be had here. It listens on 127.0.0.1:1433 and speaks the part of TDS
// that System.Data.SqlClient uses: prelogin, login, stored-procedure calls (RPC) and SQL batches. Each RPC goes to
// MariaDB as CALL name(...) with the parameters in the order received, each batch as it is; the result sets, the
// rows changed and MariaDB's errors go back over TDS. Argument: MariaDB's connection string.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

string mariaDb = args.Length > 0 ? args[0]
    : "Server=/run/mysqld/mysqld.sock;User ID=shop;Password=shop;Database=OnlineFloralShop";
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using var connection = client;
    using var stream = client.GetStream();
    using var db = new MySqlConnection(mariaDb);
    try
    {
        while (true)
        {
            var (type, message) = Tds.Read(stream);
            var reply = new Tds();
            if (type == 0x12)
                reply.PreLogin();
            else if (type == 0x10)
            {
                // Any login is accepted and the login message is not read, unlike SQL Server,
                // which checks the credentials.
                db.Open();
                reply.LoginAck();
            }
            else if (type == 0x01)    // SQL batch: its text follows ALL_HEADERS
            {
                int at = Tds.Int(message, 0);
                reply.Run(() => new MySqlCommand(Encoding.Unicode.GetString(message, at, message.Length - at), db), false);
            }
            else if (type == 0x03)
                reply.Run(() => Tds.Call(message, db), true);
            reply.Send(stream);
        }
    }
    catch (EndOfStreamException) { }
    catch (IOException) { }
}

class Tds
{
    const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, DecimalN = 0x6A, NumericN = 0x6C, NVarChar = 0xE7;
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly MemoryStream buffer = new();
    readonly BinaryWriter w;

    public Tds() => w = new BinaryWriter(buffer, Encoding.Unicode);

    public static int Int(byte[] m, int at) => BitConverter.ToInt32(m, at);

    /// <summary>One whole message, which may span packets: its type and its data.</summary>
    public static (byte, byte[]) Read(Stream s)
    {
        var data = new MemoryStream();
        var header = new byte[8];
        do
        {
            s.ReadExactly(header);
            var part = new byte[(header[2] << 8 | header[3]) - 8];
            s.ReadExactly(part);
            data.Write(part);
        } while ((header[1] & 1) == 0);
        return (header[0], data.ToArray());
    }

    /// <summary>Sends the reply as a tabular result (0x04) in packets of at most 4096 bytes.</summary>
    public void Send(Stream s)
    {
        var data = buffer.ToArray();
        byte id = 1;
        for (int at = 0; ; at += 4088)
        {
            int n = Math.Min(4088, data.Length - at);
            bool last = at + n == data.Length;
            s.Write([0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0]);
            s.Write(data, at, n);
            if (last) return;
        }
    }

    /// <summary>Options VERSION and ENCRYPTION (not supported), then the terminator.</summary>
    public void PreLogin() => w.Write([0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02]);

    public void LoginAck()
    {
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7);    // ENVCHANGE: SQL collation
        w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
        const string program = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(10 + 2 * program.Length));
        w.Write([1, 0x74, 0x00, 0x00, 0x04]);
        BVarChar(program);
        w.Write([15, 0, 0x07, 0xD0]);
        Done(0xFD, 0, 0, 0);
    }

    /// <summary>An RPC message as MariaDB's CALL of the procedure, its parameters in the order received.</summary>
    public static MySqlCommand Call(byte[] m, MySqlConnection db)
    {
        int at = Int(m, 0);
        int length = BitConverter.ToUInt16(m, at);
        string name = Encoding.Unicode.GetString(m, at + 2, 2 * length);
        at += 4 + 2 * length;
        var command = new MySqlCommand { Connection = db };
        var names = new List<string>();
        while (at < m.Length)
        {
            // Parameter names are skipped, so values bind by position, whereas SQL Server binds
            // named parameters by name.
            at += 2 + 2 * m[at];
            byte type = m[at++];
            object value;
            if (type == NVarChar)
            {
                length = BitConverter.ToUInt16(m, at + 7);
                at += 9;
                value = length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(m, at, length);
                if (length == 0xFFFF) length = 0;
            }
            else if (type == IntN || type == BitN)
            {
                length = m[at + 1];
                at += 2;
                value = length switch
                {
                    0 => DBNull.Value,
                    1 => type == BitN ? m[at] != 0 : m[at],
                    2 => BitConverter.ToInt16(m, at),
                    4 => Int(m, at),
                    _ => BitConverter.ToInt64(m, at)
                };
            }
            else if (type == DecimalN || type == NumericN)
            {
                byte scale = m[at + 2];
                length = m[at + 3];
                at += 4;
                var digits = new byte[16];
                if (length > 0) Array.Copy(m, at + 1, digits, 0, length - 1);
                value = length == 0 ? DBNull.Value
                    : new decimal(Int(digits, 0), Int(digits, 4), Int(digits, 8), m[at] == 0, scale);
            }
            else
                throw new NotSupportedException($"TDS type 0x{type:X2} of a parameter of {name}");
            at += length;
            names.Add("@p" + names.Count);
            command.Parameters.AddWithValue(names[^1], value);
        }
        command.CommandText = $"CALL {name}({string.Join(", ", names)})";
        return command;
    }

    /// <summary>Runs the command on MariaDB and writes its result sets, the rows it changed, or its error.</summary>
    public void Run(Func<MySqlCommand> command, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        ushort status = 0;
        try
        {
            using var reader = command().ExecuteReader();
            do
            {
                if (reader.FieldCount == 0) continue;
                var columns = reader.GetColumnSchema().Select(c => new Column(c.DataType, c.NumericScale ?? 0)).ToArray();
                ColMetadata(reader, columns);
                long rows = 0;
                for (; reader.Read(); rows++)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < columns.Length; i++)
                        Value(columns[i], reader.GetValue(i));
                }
                Done(done, 0x11, 0xC1, rows);
            } while (reader.NextResult());
            reader.Close();
            if (reader.RecordsAffected > 0)
                Done(done, 0x11, 0xC3, reader.RecordsAffected);
        }
        catch (Exception e)
        {
            // MariaDB's error numbers pass through unchanged, so they are not SQL Server's numbers
            // for the same faults.
            Error(e is MySqlException my ? my.Number : 50000, e.Message);
            status = 2;
        }
        if (!rpc)
        {
            Done(0xFD, status, 0, 0);
            return;
        }
        // The return status is always 0, unlike SQL Server, which sends the procedure's RETURN
        // value.
        w.Write((byte)0x79); w.Write(0);    // RETURNSTATUS
        Done(0xFE, status, 0, 0);
    }

    /// <summary>A result column: its TDS type, the length of its values and its scale, worked out once.</summary>
    class Column
    {
        public readonly byte Kind, Size;
        public readonly int Scale;

        public Column(Type t, int scale)
        {
            Kind = t == typeof(bool) ? BitN : t == typeof(decimal) ? DecimalN : t == typeof(DateTime) ? DateTimeN
                : t == typeof(double) || t == typeof(float) ? FltN : t.IsPrimitive && t != typeof(char) ? IntN : NVarChar;
            Size = Kind == BitN ? (byte)1
                : Kind == IntN && t != typeof(long) && t != typeof(ulong) && t != typeof(uint) ? (byte)4 : (byte)8;
            Scale = scale;
        }
    }

    void ColMetadata(MySqlDataReader reader, Column[] columns)
    {
        w.Write((byte)0x81); w.Write((ushort)columns.Length);
        for (int i = 0; i < columns.Length; i++)
        {
            // Every column is marked nullable, unlike SQL Server, which reports each column's own
            // nullability.
            w.Write(0); w.Write((ushort)1);    // user type; flags: nullable
            w.Write(columns[i].Kind);
            // Text columns always declare 8000 bytes and the one fixed collation, where SQL Server
            // gives each column's own.
            if (columns[i].Kind == NVarChar) { w.Write((ushort)8000); w.Write(Collation); }
            else if (columns[i].Kind == DecimalN) w.Write([17, 38, (byte)columns[i].Scale]);
            else w.Write(columns[i].Size);
            BVarChar(reader.GetName(i));
        }
    }

    void Value(Column column, object value)
    {
        byte kind = column.Kind;
        if (value is DBNull)
        {
            if (kind == NVarChar) w.Write(ushort.MaxValue); else w.Write((byte)0);
        }
        else if (kind == IntN && column.Size == 4) { w.Write((byte)4); w.Write(Convert.ToInt32(value)); }
        else if (kind == IntN) { w.Write((byte)8); w.Write(Convert.ToInt64(value)); }
        else if (kind == BitN) { w.Write((byte)1); w.Write((bool)value); }
        else if (kind == FltN) { w.Write((byte)8); w.Write(Convert.ToDouble(value)); }
        else if (kind == DateTimeN)
        {
            var time = (DateTime)value;
            w.Write((byte)8);
            w.Write((time.Date - new DateTime(1900, 1, 1)).Days);
            w.Write((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));    // in 1/300 s
        }
        else if (kind == DecimalN)
        {
            decimal number = Math.Abs((decimal)value);
            for (int i = 0; i < column.Scale; i++) number *= 10;
            var bits = decimal.GetBits(decimal.Truncate(number));
            w.Write((byte)17); w.Write((byte)((decimal)value < 0 ? 0 : 1));
            w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
        }
        else
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            w.Write((ushort)(2 * text.Length)); w.Write(Encoding.Unicode.GetBytes(text));
        }
    }

    void Done(byte token, ushort status, ushort command, long rows)
    {
        w.Write(token); w.Write(status); w.Write(command); w.Write(rows);
    }

    void Error(int number, string message)
    {
        const string server = "SqlServer stand-in";
        w.Write((byte)0xAA); w.Write((ushort)(14 + 2 * (message.Length + server.Length)));
        // State 1 and severity 16 are fixed for every error, while SQL Server sends each error's
        // own class.
        w.Write(number); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
        BVarChar(server);
        BVarChar("");
        w.Write(0);
    }

    void BVarChar(string text)
    {
        w.Write((byte)text.Length); w.Write(Encoding.Unicode.GetBytes(text));
    }
}
