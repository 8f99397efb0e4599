// Stand-in for SQL Server, which can't be had here: listens on 127.0.0.1:PORT and speaks just
// enough TDS for System.Data.SqlClient to log in, send a batch and read its result sets. Each
// batch runs in SQLite (Mono.Data.Sqlite) on the database file named by the second argument;
// columns declared DATETIME come back as datetime, all else as nvarchar, SQLite's errors as SQL
// errors. No encryption, no authentication, one connection at a time.
// Usage: mono SqlServerStandIn.exe PORT DATABASE_FILE
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            TcpListener objListener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            objListener.Start();
            while (true)
                using (TcpClient objClient = objListener.AcceptTcpClient())
                using (SqliteConnection objDb = new SqliteConnection("Data Source=" + args[1]))
                {
                    objDb.Open();
                    try { Serve(objClient.GetStream(), objDb); }
                    catch (IOException) { }
                }
        }

        static void Serve(NetworkStream objStream, SqliteConnection objDb)
        {
            byte bytType;
            byte[] bytMessage;
            while ((bytMessage = ReadMessage(objStream, out bytType)) != null)
            {
                MemoryStream objOut = new MemoryStream();
                BinaryWriter w = new BinaryWriter(objOut, Encoding.Unicode);
                // Only prelogin, login and SQL batch packets are acted on; any other request, such
                // as the RPC that SqlClient sends for a command with parameters, gets an empty
                // DONE here, where SQL Server would run it.
                if (bytType == 0x12)
                    // PRELOGIN: version 15.0, encryption not supported
                    w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
                else if (bytType == 0x10)
                {
                    // LOGINACK for TDS 7.4, then DONE
                    byte[] bytName = Encoding.Unicode.GetBytes("SqlServerStandIn");
                    w.Write((byte)0xAD); w.Write((ushort)(10 + bytName.Length));
                    w.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(bytName.Length / 2) });
                    w.Write(bytName); w.Write(new byte[] { 15, 0, 0, 0 });
                    WriteDone(w, 0, 0);
                }
                else if (bytType == 0x01)
                    RunBatch(w, objDb, Encoding.Unicode.GetString(bytMessage, BitConverter.ToInt32(bytMessage, 0),
                        bytMessage.Length - BitConverter.ToInt32(bytMessage, 0)));
                else
                    WriteDone(w, 0, 0);
                WriteMessage(objStream, objOut.ToArray());
            }
        }

        static void RunBatch(BinaryWriter w, SqliteConnection objDb, string strSql)
        {
            try
            {
                using (SqliteCommand objCommand = new SqliteCommand(strSql, objDb))
                using (SqliteDataReader objReader = objCommand.ExecuteReader())
                    do
                    {
                        // A statement that returns no columns, such as INSERT or UPDATE, writes no
                        // tokens here, so SqlClient gets no rows-affected count, while SQL Server
                        // reports one in a DONE token.
                        if (objReader.FieldCount == 0)
                            continue;
                        bool[] blnIsDate = new bool[objReader.FieldCount];
                        w.Write((byte)0x81); w.Write((ushort)objReader.FieldCount);
                        for (int i = 0; i < objReader.FieldCount; i++)
                        {
                            blnIsDate[i] = objReader.GetDataTypeName(i).ToUpper() == "DATETIME";
                            w.Write(0); w.Write((ushort)1);
                            // DATETIMN(8), or NVARCHAR(4000) with collation Latin1_General_CI_AS
                            w.Write(blnIsDate[i] ? new byte[] { 0x6F, 8 } : new byte[] { 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 });
                            w.Write((byte)objReader.GetName(i).Length); w.Write(objReader.GetName(i).ToCharArray());
                        }
                        long lngRows = 0;
                        for (; objReader.Read(); lngRows++)
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < objReader.FieldCount; i++)
                                if (objReader.IsDBNull(i))
                                    w.Write(blnIsDate[i] ? new byte[] { 0 } : new byte[] { 0xFF, 0xFF });
                                else if (blnIsDate[i])
                                {
                                    TimeSpan objSince = Convert.ToDateTime(objReader.GetValue(i)) - new DateTime(1900, 1, 1);
                                    w.Write((byte)8); w.Write(objSince.Days);
                                    w.Write((int)Math.Round((objSince - TimeSpan.FromDays(objSince.Days)).TotalMilliseconds * 0.3));
                                }
                                else
                                {
                                    string strValue = Convert.ToString(objReader.GetValue(i), CultureInfo.InvariantCulture);
                                    w.Write((ushort)(strValue.Length * 2)); w.Write(strValue.ToCharArray());
                                }
                        }
                        WriteDone(w, 0x11, lngRows);
                    } while (objReader.NextResult());
                WriteDone(w, 0, 0);
            }
            catch (SqliteException ex)
            {
                byte[] bytMessage = Encoding.Unicode.GetBytes(ex.Message);
                w.Write((byte)0xAA); w.Write((ushort)(16 + bytMessage.Length));
                // Every SQLite error goes out as error number 50000, state 1, severity 16,
                // whatever failed; SQL Server sends the number and severity of the actual error.
                w.Write(50000); w.Write((byte)1); w.Write((byte)16);
                w.Write((ushort)(bytMessage.Length / 2)); w.Write(bytMessage);
                w.Write((byte)0); w.Write((byte)0); w.Write(1);
                WriteDone(w, 2, 0);
            }
        }

        static void WriteDone(BinaryWriter w, ushort intStatus, long lngRows)
        {
            w.Write((byte)0xFD); w.Write(intStatus); w.Write((ushort)0xC1); w.Write(lngRows);
        }

        static byte[] ReadMessage(NetworkStream objStream, out byte bytType)
        {
            MemoryStream objMessage = new MemoryStream();
            byte[] bytHeader = new byte[8];
            do
            {
                if (!ReadFully(objStream, bytHeader))
                {
                    bytType = 0;
                    return null;
                }
                byte[] bytBody = new byte[(bytHeader[2] << 8 | bytHeader[3]) - 8];
                ReadFully(objStream, bytBody);
                objMessage.Write(bytBody, 0, bytBody.Length);
            } while ((bytHeader[1] & 1) == 0);
            bytType = bytHeader[0];
            return objMessage.ToArray();
        }

        static bool ReadFully(NetworkStream objStream, byte[] bytBuffer)
        {
            for (int intRead = 0, n; intRead < bytBuffer.Length; intRead += n)
                if ((n = objStream.Read(bytBuffer, intRead, bytBuffer.Length - intRead)) == 0)
                    return false;
            return true;
        }

        static void WriteMessage(NetworkStream objStream, byte[] bytData)
        {
            // Tabular result packets of at most 4096 bytes, the last one marked end of message
            int intOffset = 0;
            do
            {
                int intLength = Math.Min(4088, bytData.Length - intOffset);
                byte[] bytHeader = { 4, (byte)(intOffset + intLength == bytData.Length ? 1 : 0),
                    (byte)((intLength + 8) >> 8), (byte)(intLength + 8), 0, 0, 1, 0 };
                objStream.Write(bytHeader, 0, 8);
                objStream.Write(bytData, intOffset, intLength);
                intOffset += intLength;
            } while (intOffset < bytData.Length);
        }
    }
}
