// Stand-in for SQL Server, which these machines lack: a small server on 127.0.0.1 that speaks enough TDS 7.4 for
// SqlClient (pre-login without encryption, login, SQL batches, sp_executesql with NVARCHAR and binary parameters,
// results, errors) and hands the SQL to SQLite, one file <database>.db a database under a data folder. Of the
// T-SQL, only what SQLite lacks is turned into SQLite's: "Select Top N ...", sysobjects with xtype 'U',
// "Backup database [x] to disk='...'" (a copy of that database's file), @@IDENTITY and an IDENTITY primary key.
// Usage: mono sqlserver.exe <port> <data folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace sqlserver
{
	public class Program
	{
		public static void Main(string[] args)
		{
			Directory.CreateDirectory(args[1]);
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("listening on 127.0.0.1:" + args[0]);
			while (true)
			{
				Session session = new Session(listener.AcceptTcpClient(), args[1]);
				Thread thread = new Thread(session.Run);
				thread.IsBackground = true;
				thread.Start();
			}
		}
	}

	/// <summary>
	/// One client connection.
	/// </summary>
	internal class Session
	{
		private const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
		private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
		private const ushort PlpMax = 0xFFFF;
		private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		private static readonly byte[] ServerVersion = { 15, 0, 0x07, 0xD0 };
		private static readonly Regex Identity = new Regex(@"\b(BIGINT|INT)\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
		private static readonly Regex SysObjects = new Regex(@"\bsysobjects\b", RegexOptions.IgnoreCase);
		private static readonly Regex Backup = new Regex(@"^\s*backup\s+database\s+\[?([^\]\s]+)\]?\s+to\s+disk\s*=\s*'([^']*)'", RegexOptions.IgnoreCase);

		private TcpClient mClient;
		private Stream mStream;
		private string mFolder;
		private SqliteConnection mDb;
		private int mPacketSize = 4096;
		private byte mPacketId;

		public Session(TcpClient client, string folder)
		{
			mClient = client;
			mStream = client.GetStream();
			mFolder = folder;
		}

		public void Run()
		{
			try
			{
				byte type;
				byte[] message;
				while ((message = ReadMessage(out type)) != null)
				{
					switch (type)
					{
						case 18:
							PreLogin();
							break;
						case 16:
							Login(message);
							break;
						case 1:
							Batch(message);
							break;
						case 3:
							Rpc(message);
							break;
						case 6:
							Send(Done(new BinaryWriter(new MemoryStream()), DoneToken, DoneAttention, 0));
							break;
						default:
							throw new InvalidDataException("packet type " + type + " is not served");
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("session ends: " + ex.Message);
			}
			finally
			{
				if (mDb != null)
				{
					mDb.Dispose();
				}
				mClient.Close();
			}
		}

		/// <summary>
		/// The payload of the packets up to end of message, or null when the client has gone.
		/// </summary>
		private byte[] ReadMessage(out byte type)
		{
			MemoryStream message = new MemoryStream();
			byte[] header = new byte[8];
			type = 0;
			while (true)
			{
				if (!ReadFully(header))
				{
					return null;
				}
				type = header[0];
				byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
				if (!ReadFully(payload))
				{
					return null;
				}
				message.Write(payload, 0, payload.Length);
				if ((header[1] & 0x01) != 0)
				{
					return message.ToArray();
				}
			}
		}

		private bool ReadFully(byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int n = mStream.Read(buffer, read, buffer.Length - read);
				if (n <= 0)
				{
					return false;
				}
				read += n;
			}
			return true;
		}

		/// <summary>
		/// Sends the tokens as a tabular result, in packets of the agreed size.
		/// </summary>
		private void Send(BinaryWriter tokens)
		{
			byte[] data = ((MemoryStream)tokens.BaseStream).ToArray();
			int offset = 0;
			do
			{
				int size = Math.Min(mPacketSize - 8, data.Length - offset);
				byte[] packet = new byte[size + 8];
				packet[0] = 4;
				packet[1] = (byte)(offset + size == data.Length ? 1 : 0);
				packet[2] = (byte)((size + 8) >> 8);
				packet[3] = (byte)(size + 8);
				packet[6] = ++mPacketId;
				Array.Copy(data, offset, packet, 8, size);
				mStream.Write(packet, 0, packet.Length);
				offset += size;
			}
			while (offset < data.Length);
			mStream.Flush();
		}

		private void PreLogin()
		{
			// VERSION, ENCRYPTION (not supported: the login comes in clear), INSTOPT, THREADID, MARS
			byte[][] options = { new byte[] { ServerVersion[0], ServerVersion[1], ServerVersion[2], ServerVersion[3], 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
			MemoryStream head = new MemoryStream();
			MemoryStream data = new MemoryStream();
			int offset = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				head.Write(new byte[] { (byte)i, (byte)((offset + data.Length) >> 8), (byte)(offset + data.Length), 0, (byte)options[i].Length }, 0, 5);
				data.Write(options[i], 0, options[i].Length);
			}
			head.WriteByte(0xFF);
			data.WriteTo(head);
			BinaryWriter w = new BinaryWriter(new MemoryStream());
			w.Write(head.ToArray());
			Send(w);
		}

		/// <summary>
		/// Accepts any login: the user name and password are never read, unlike SQL Server, which
		/// checks them.
		/// </summary>
		private void Login(byte[] login)
		{
			int packetSize = BitConverter.ToInt32(login, 8);
			string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
			if (database == "")
			{
				database = "master";
			}
			// A database that has no file is created empty when SQLite opens it, whereas SQL
			// Server fails the login for an unknown database.
			mDb = new SqliteConnection("Data Source=" + DatabaseFile(database));
			mDb.Open();

			BinaryWriter w = new BinaryWriter(new MemoryStream());
			EnvChange(w, 1, Varchar(database), Varchar("master"));
			byte[] collation = new byte[Collation.Length + 1];
			collation[0] = (byte)Collation.Length;
			Collation.CopyTo(collation, 1);
			EnvChange(w, 7, collation, new byte[] { 0 });
			EnvChange(w, 4, Varchar(packetSize.ToString()), Varchar(mPacketSize.ToString()));
			byte[] name = Varchar("sqlserver stand-in");
			w.Write((byte)0xAD);
			w.Write((ushort)(1 + 4 + name.Length + 4));
			w.Write((byte)1);
			w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			w.Write(name);
			w.Write(ServerVersion);
			Done(w, DoneToken, 0, 0);
			Send(w);
			mPacketSize = packetSize;
		}

		private string DatabaseFile(string database)
		{
			return Path.Combine(mFolder, database + ".db");
		}

		private static byte[] Varchar(string value)
		{
			byte[] text = Encoding.Unicode.GetBytes(value);
			byte[] b = new byte[text.Length + 1];
			b[0] = (byte)value.Length;
			text.CopyTo(b, 1);
			return b;
		}

		private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
		{
			w.Write((byte)0xE3);
			w.Write((ushort)(1 + newValue.Length + oldValue.Length));
			w.Write(type);
			w.Write(newValue);
			w.Write(oldValue);
		}

		private static BinaryWriter Done(BinaryWriter w, byte token, ushort status, long rows)
		{
			w.Write(token);
			w.Write(status);
			w.Write((ushort)0);
			w.Write(rows);
			return w;
		}

		private static BinaryReader SkipAllHeaders(byte[] message)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
			r.BaseStream.Position = r.ReadUInt32();
			return r;
		}

		private void Batch(byte[] message)
		{
			BinaryReader r = SkipAllHeaders(message);
			string sql = Encoding.Unicode.GetString(r.ReadBytes((int)(message.Length - r.BaseStream.Position)));
			BinaryWriter w = new BinaryWriter(new MemoryStream());
			Done(w, DoneToken, Execute(w, sql, new Dictionary<string, object>(), DoneToken), 0);
			Send(w);
		}

		/// <summary>
		/// An RPC: sp_executesql, its statement, its declarations and its parameters.
		/// </summary>
		private void Rpc(byte[] message)
		{
			BinaryReader r = SkipAllHeaders(message);
			ushort nameLength = r.ReadUInt16();
			string proc = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
			r.ReadUInt16();
			List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
			while (r.BaseStream.Position < message.Length)
			{
				string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
				r.ReadByte();
				parameters.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
			}
			BinaryWriter w = new BinaryWriter(new MemoryStream());
			ushort status;
			// Only sp_executesql is run; any other procedure gets an error, unlike SQL Server,
			// which runs its stored procedures.
			if (proc == "#10" || proc.ToLower() == "sp_executesql")
			{
				Dictionary<string, object> values = new Dictionary<string, object>();
				for (int i = 2; i < parameters.Count; i++)
				{
					values[parameters[i].Key] = parameters[i].Value;
				}
				status = Execute(w, (string)parameters[0].Value, values, DoneInProcToken);
			}
			else
			{
				status = Error(w, "procedure " + proc + " is not served");
			}
			w.Write((byte)0x79);
			w.Write(0);
			Done(w, DoneProcToken, (ushort)(status & DoneError), 0);
			Send(w);
		}

		/// <summary>
		/// A parameter's TYPE_INFO and value: the NVARCHAR and binary types that the code sends.
		/// </summary>
		private static object ReadValue(BinaryReader r)
		{
			byte type = r.ReadByte();
			bool text = type == 0xE7 || type == 0xEF;
			// Any other parameter type throws and ends the whole session, whereas SQL Server
			// accepts every parameter type.
			if (!text && type != 0xA5 && type != 0xAD)
			{
				throw new InvalidDataException("parameter type 0x" + type.ToString("X2") + " is not served");
			}
			ushort max = r.ReadUInt16();
			if (text)
			{
				r.ReadBytes(5);
			}
			byte[] bytes = max == PlpMax ? ReadPlp(r) : ReadShortBytes(r);
			return bytes != null && text ? Encoding.Unicode.GetString(bytes) : (object)bytes;
		}

		private static byte[] ReadShortBytes(BinaryReader r)
		{
			ushort length = r.ReadUInt16();
			return length == 0xFFFF ? null : r.ReadBytes(length);
		}

		private static byte[] ReadPlp(BinaryReader r)
		{
			if (r.ReadUInt64() == ulong.MaxValue)
			{
				return null;
			}
			MemoryStream value = new MemoryStream();
			uint chunk;
			while ((chunk = r.ReadUInt32()) > 0)
			{
				value.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
			}
			return value.ToArray();
		}

		/// <summary>
		/// Runs the SQL on SQLite and writes its results; gives the status of the DONE that ends them.
		/// </summary>
		private ushort Execute(BinaryWriter w, string sql, Dictionary<string, object> parameters, byte doneToken)
		{
			long written = w.BaseStream.Position;
			try
			{
				Match backup = Backup.Match(sql);
				if (backup.Success)
				{
					File.Copy(DatabaseFile(backup.Groups[1].Value), backup.Groups[2].Value.Replace('\\', '/'), true);
					// Only the backup is done, and any statements after it in the same batch are
					// skipped, unlike SQL Server, which runs the rest of the batch.
					return 0;
				}
				using (SqliteCommand cmd = new SqliteCommand(SqliteDialect.ToSqlite(SysObjects.Replace(sql, "(select name as Name, 'U' as xtype from sqlite_master where type='table' and name not like 'sqlite_%')"), Identity), mDb))
				{
					foreach (KeyValuePair<string, object> p in parameters)
					{
						cmd.Parameters.AddWithValue(p.Key, p.Value);
					}
					using (SqliteDataReader reader = cmd.ExecuteReader())
					{
						do
						{
							if (reader.FieldCount > 0)
							{
								WriteResult(w, reader, doneToken);
								written = w.BaseStream.Position;
							}
						}
						while (reader.NextResult());
						if (reader.RecordsAffected >= 0)
						{
							Done(w, doneToken, (ushort)(DoneCount | DoneMore), reader.RecordsAffected);
						}
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				w.BaseStream.SetLength(written);
				return Error(w, ex.Message);
			}
		}

		private static ushort Error(BinaryWriter w, string message)
		{
			byte[] text = Encoding.Unicode.GetBytes(message);
			byte[] server = Varchar("sqlserver");
			w.Write((byte)0xAA);
			w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
			// Every error carries the same fixed number, state and class, whatever its cause,
			// unlike SQL Server, whose error numbers tell causes apart.
			w.Write(50000);
			w.Write((byte)1);
			w.Write((byte)16);
			w.Write((ushort)message.Length);
			w.Write(text);
			w.Write(server);
			w.Write((byte)0);
			w.Write(1);
			return DoneError;
		}

		private enum Kind
		{
			Integer,
			Float,
			Binary,
			Text
		}

		/// <summary>
		/// COLMETADATA, the rows and a DONE with their count. Each column's type is taken from its values:
		/// bigint, float, varbinary(max), else nvarchar(max).
		/// </summary>
		private static void WriteResult(BinaryWriter w, SqliteDataReader reader, byte doneToken)
		{
			int count = reader.FieldCount;
			List<object[]> rows = new List<object[]>();
			while (reader.Read())
			{
				object[] row = new object[count];
				reader.GetValues(row);
				rows.Add(row);
			}
			Kind[] kinds = new Kind[count];
			w.Write((byte)0x81);
			w.Write((ushort)count);
			for (int i = 0; i < count; i++)
			{
				kinds[i] = KindOf(rows, i);
				w.Write(0);
				w.Write((ushort)0x0001);
				switch (kinds[i])
				{
					case Kind.Integer:
						w.Write(new byte[] { 0x26, 8 });
						break;
					case Kind.Float:
						w.Write(new byte[] { 0x6D, 8 });
						break;
					case Kind.Binary:
						w.Write((byte)0xA5);
						w.Write(PlpMax);
						break;
					default:
						w.Write((byte)0xE7);
						w.Write(PlpMax);
						w.Write(Collation);
						break;
				}
				w.Write(Varchar(reader.GetName(i)));
			}
			foreach (object[] row in rows)
			{
				w.Write((byte)0xD1);
				for (int i = 0; i < count; i++)
				{
					WriteValue(w, kinds[i], row[i]);
				}
			}
			Done(w, doneToken, (ushort)(DoneCount | DoneMore), rows.Count);
		}

		private static Kind KindOf(List<object[]> rows, int column)
		{
			Kind kind = Kind.Text;
			bool first = true;
			foreach (object[] row in rows)
			{
				object value = row[column];
				if (value == null || value is DBNull)
				{
					continue;
				}
				Kind current = value is byte[] ? Kind.Binary : value is double || value is float || value is decimal ? Kind.Float : value is long || value is int || value is short || value is byte || value is bool ? Kind.Integer : Kind.Text;
				if (first)
				{
					kind = current;
					first = false;
				}
				else if (kind != current)
				{
					kind = (kind == Kind.Integer || kind == Kind.Float) && (current == Kind.Integer || current == Kind.Float) ? Kind.Float : Kind.Text;
				}
			}
			return kind;
		}

		private static void WriteValue(BinaryWriter w, Kind kind, object value)
		{
			bool isNull = value == null || value is DBNull;
			switch (kind)
			{
				case Kind.Integer:
				case Kind.Float:
					if (isNull)
					{
						w.Write((byte)0);
					}
					else
					{
						w.Write((byte)8);
						if (kind == Kind.Integer)
						{
							w.Write(Convert.ToInt64(value));
						}
						else
						{
							w.Write(Convert.ToDouble(value));
						}
					}
					break;
				default:
					if (isNull)
					{
						w.Write(ulong.MaxValue);
						break;
					}
					// A DateTime is sent as nvarchar text in the form yyyy-MM-dd HH:mm:ss, where
					// SQL Server would send a date and time type.
					byte[] bytes = kind == Kind.Binary ? (byte[])value : Encoding.Unicode.GetBytes(value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
					w.Write((ulong)bytes.Length);
					if (bytes.Length > 0)
					{
						w.Write(bytes.Length);
						w.Write(bytes);
					}
					w.Write(0);
					break;
			}
		}
	}
}
