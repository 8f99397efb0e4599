using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using DocFactoryLibrary;
using Mono.Data.Sqlite;
using Xunit;

namespace DocFactory.Tests
{
    public class SqlTests
    {
        [Fact]
        public void PopulateTagsFillsATemplateFromEveryResultSetAndTheLastRow()
        {
            string strFolder = TestFiles.NewFolder();
            string strDatabase = Path.Combine(strFolder, "data.db");
            using (SqliteConnection objDb = new SqliteConnection("Data Source=" + strDatabase))
            {
                objDb.Open();
                new SqliteCommand("CREATE TABLE Person (Name TEXT, Born DATETIME, Note TEXT); CREATE TABLE Place (Town TEXT)", objDb).ExecuteNonQuery();
                // Bea goes in first with Born and Note null and Ann second, so the expected "Ann"
                // shows the tags keep the last row read.
                SqliteCommand objInsert = new SqliteCommand("INSERT INTO Person (Name) VALUES (@Earlier); INSERT INTO Person VALUES (@Name, @Born, @Note); INSERT INTO Place VALUES (@Town)", objDb);
                objInsert.Parameters.AddWithValue("@Earlier", "Bea");
                objInsert.Parameters.AddWithValue("@Name", "Ann");
                objInsert.Parameters.AddWithValue("@Born", new DateTime(2001, 2, 3));
                // A null note is expected to leave nothing between the brackets in the output.
                objInsert.Parameters.AddWithValue("@Note", DBNull.Value);
                objInsert.Parameters.AddWithValue("@Town", "Oslo");
                objInsert.ExecuteNonQuery();
            }
            int intPort = TestFiles.FreePort();
            Process objServer = Process.Start("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(TestFiles.Root, "stubs", "SqlServer", "bin", "Debug", "net48", "SqlServerStandIn.exe"), intPort, strDatabase));
            try
            {
                TestFiles.WaitForPort(intPort);
                TemplateParser objParser = new TemplateParser();
                using (SqlConnection objConnection = new SqlConnection("Data Source=127.0.0.1," + intPort + ";User ID=sa;Password=x;Encrypt=false;Pooling=false"))
                {
                    objConnection.Open();
                    // The columns are Name, Born, Note and Town while the tags are upper case, so
                    // the expected text relies on them matching regardless of case.
                    objParser.PopulateTags(new SqlCommand("SELECT Name, Born, Note FROM Person; SELECT Town FROM Place", objConnection).ExecuteReader());
                }
                objParser.TemplateToDocument(TestFiles.WriteTemplate(strFolder,
                    "<w:p><w:r><w:t>&lt;&lt;NAME&gt;&gt;, &lt;&lt;BORN&gt;&gt;, [&lt;&lt;NOTE&gt;&gt;], &lt;&lt;TOWN&gt;&gt;</w:t></w:r></w:p>"), strFolder, "out");

                // ToShortDateString makes the expected date follow the current culture, as the
                // output does.
                Assert.Equal(new[] { "Ann, " + new DateTime(2001, 2, 3).ToShortDateString() + ", [], Oslo" }, TestFiles.Texts(Path.Combine(strFolder, "out.xml")));
            }
            finally
            {
                objServer.Kill();
            }
        }
    }
}
