/*
 * Tests for the generated SOAP client SECService against a Python stub, started on the port from
 * the client's default Url with a temporary database file and the password as arguments. xUnit
 * builds a new instance for each test, so each test gets its own stub process and empty database,
 * which Dispose removes. They cover writing through UpdateSQL, reading back as schema plus data
 * XML and as gzip XML, the async completion event, and errors raised as SoapException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Web.Services.Protocols;
using SEC.com.telvoto.seo;
using Xunit;

namespace SEC.Tests
{
    public class SECServiceTests : IDisposable
    {
        private const string PWD = "secret";
        /// <summary>
        /// GetTempFileName creates an empty file, so the stub starts with an empty database that
        /// Dispose deletes.
        /// </summary>
        private readonly string s_db = Path.GetTempFileName();
        private readonly StubServer server;
        private readonly SECService svc = new SECService();

        public SECServiceTests()
        {
            // The port comes from svc.Url, so the client reaches the stub without any change to
            // its address.
            server = new StubServer("secservice.py", new Uri(svc.Url).Port, s_db + " " + PWD);
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(s_db);
        }

        /// <summary>
        /// Asserts that exactly one table came back before returning it.
        /// </summary>
        private static System.Data.DataTable Load(System.Data.DataSet data)
        {
            Assert.Single(data.Tables);
            return data.Tables[0];
        }

        [Fact]
        public void Operations_WriteRowsAndReadThemBackPlainAndZipped()
        {
            svc.UpdateSQL("CREATE TABLE Shop (Id INTEGER, Name TEXT); INSERT INTO Shop VALUES (1, 'shoes'); INSERT INTO Shop VALUES (2, 'O''Brien <hats>')", PWD);

            string[] xml = svc.GetDataXML("SELECT Id, Name FROM Shop ORDER BY Id", PWD);
            System.Data.DataSet data = new System.Data.DataSet();
            data.ReadXmlSchema(new StringReader(xml[0]));
            // xml[0] is the schema and xml[1] the data; reading the schema first is what makes Id
            // come back as a long (1L) rather than text.
            data.ReadXml(new StringReader(xml[1]));
            System.Data.DataTable table = Load(data);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(1L, table.Rows[0]["Id"]);
            // The quote doubled in the SQL and the angle brackets escaped in the XML both come
            // back literally.
            Assert.Equal("O'Brien <hats>", table.Rows[1]["Name"]);

            byte[] gzip = svc.GetDataXMLByGzip("SELECT Name FROM Shop WHERE Id = 1", PWD);
            System.Data.DataSet zipped = new System.Data.DataSet();
            // The gzip reply carries no separate schema, so ReadXml infers the columns, and Name
            // is compared as text.
            zipped.ReadXml(new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress));
            Assert.Equal("shoes", Load(zipped).Rows[0]["Name"]);
        }

        [Fact]
        public void GetDataXMLAsync_RaisesCompletedWithTheRows()
        {
            string[] result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            svc.GetDataXMLCompleted += delegate(object sender, GetDataXMLCompletedEventArgs e)
            {
                result = e.Result;
                done.Set();
            };
            svc.GetDataXMLAsync("SELECT 6 * 7 AS Answer", PWD);
            // The wait is capped at 10 seconds, so a missing Completed event fails the test
            // instead of hanging it.
            Assert.True(done.WaitOne(10000));
            System.Data.DataSet data = new System.Data.DataSet();
            data.ReadXmlSchema(new StringReader(result[0]));
            data.ReadXml(new StringReader(result[1]));
            Assert.Equal(42L, Load(data).Rows[0]["Answer"]);
        }

        [Fact]
        public void WrongPasswordOrBadSql_Throws()
        {
            // A wrong password and a query on a missing table both reach the client as
            // SoapException.
            Assert.Throws<SoapException>(() => svc.UpdateSQL("CREATE TABLE Nope (Id INTEGER)", "wrong"));
            Assert.Throws<SoapException>(() => svc.GetDataXML("SELECT * FROM Missing", PWD));
        }
    }
}
