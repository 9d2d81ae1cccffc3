/*
 * Checks the static helpers in module against the databases behind StandIns.Server: local and
 * remote queries, readers and connection pooling, next-id numbering, stored procedure readers,
 * input checks, amounts in words, PDF export and the message-sending calls. Most tests create
 * their own tables through module.NonQuery and compare what the helpers return; the sending test
 * routes the service's requests to a local HTTP listener and reads what it recorded.
 */
using ElectroNotify.Stubs;
using Microsoft.Reporting.WinForms;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace ElectroNotify.Tests
{
    public class ModuleTests
    {
        public ModuleTests()
        {
            Assert.NotNull(StandIns.Server);
        }

        [Fact]
        public void LocalQueriesReturnTablesReadersCountsAndSums()
        {
            module.NonQuery("create table Bill(BillNo int, Amount real, Party text)");
            Assert.Equal(2, module.NonQuery("insert into Bill values(1, 250.5, 'Asha'), (2, 100, 'Ravi')"));
            Assert.Equal(2, module.Query("select * from Bill").Rows.Count);
            Assert.Equal("Ravi", module.GetData("Bill", "Party", "where BillNo = 2"));
            // Sums come back as text from GetSumData and as a number from SumValue; with no
            // matching rows, or only null amounts, both give zero.
            Assert.Equal("350.5", module.GetSumData("Bill", "Amount", ""));
            Assert.Equal("0", module.GetSumData("Bill", "Amount", "where Party = 'Nobody'"));
            Assert.True(module.CheckData("Bill", "BillNo", "where Party = 'Asha'"));
            Assert.False(module.CheckData("Bill", "BillNo", "where Party = 'Nobody'"));
            Assert.Equal(2, module.CountData("Bill", "BillNo", ""));
            Assert.Equal(350.5, module.SumValue("Bill", "Amount", ""));
            Assert.Equal(0, module.SumValue("Bill", "Amount", "where Party = 'Nobody'"));
            module.NonQuery("insert into Bill values(3, null, 'Mani')");
            Assert.Equal(0, module.SumValue("Bill", "Amount", "where Party = 'Mani'"));
            using (SqlDataReader dr = module.Rquery("select Party from Bill order by BillNo"))
            {
                Assert.True(dr.Read());
                Assert.Equal("Asha", dr.GetString(0));
            }
            // Closing the reader gives its connection back: one pooled connection serves them all.
            string shared = module.ConnectionString;
            // With a pool of one connection and a two-second timeout, the second Rquery can only
            // open if closing the first reader released its connection; otherwise waiting for the
            // pool would fail.
            module.ConnectionString += " Max Pool Size=1; Connect Timeout=2;";
            try
            {
                for (int i = 0; i < 2; i++)
                    module.Rquery("select 1").Close();
            }
            finally
            {
                // Restoring the string in finally returns later queries to the normal pool even
                // when the loop fails.
                module.ConnectionString = shared;
            }
        }

        [Fact]
        public void NextIdsAreTheMaximumPlusOne()
        {
            module.NonQuery("create table Invoice(InvId int, InvNo text, Branch int)");
            Assert.Equal(1, module.GetNextID("Invoice", "InvId"));
            Assert.Equal(1, module.GetStringTypeNextID("Invoice", "InvNo", ""));
            module.NonQuery("insert into Invoice values(7, 'INV07', 1), (3, 'INV12', 2)");
            Assert.Equal(8, module.GetNextID("Invoice", "InvId"));
            Assert.Equal(4, module.GetNextIDCond("Invoice", "InvId", "where Branch = 2"));
            Assert.Equal(1, module.GetNextIDCond("Invoice", "InvId", "where Branch = 3"));
            // The numeric part of the text ids is compared: INV07 and INV12 give 12 + 1 = 13, and
            // INV07 alone in branch 1 gives 8.
            Assert.Equal(13, module.GetStringTypeNextID("Invoice", "InvNo", ""));
            Assert.Equal(8, module.GetStringTypeNextID("Invoice", "InvNo", "where Branch = 1"));
            module.NonQuery("insert into Invoice values(9, 'INV9', 3), (10, 'INV10', 3), (null, null, 4)");
            // INV9 and INV10 give 11, so the digits are compared as numbers, not as text where
            // INV9 would sort last.
            Assert.Equal(11, module.GetStringTypeNextID("Invoice", "InvNo", "where Branch = 3"));
            // Rows whose id is null count as none, so numbering restarts at 1.
            Assert.Equal(1, module.GetNextIDCond("Invoice", "InvId", "where Branch = 4"));
            Assert.Equal(1, module.GetStringTypeNextID("Invoice", "InvNo", "where Branch = 4"));
        }

        [Fact]
        public void RemoteQueriesRunOnTheRemoteDatabase()
        {
            module.WebNonQuery("create table Device(MerchId text, Place text)");
            Assert.Equal(1, module.WebNonQuery("insert into Device values('EN00001', 'Home')"));
            Assert.Equal(1, module.OnlineQuery("select * from Device").Rows.Count);
            Assert.Equal("Home", module.GetOnlineData("Device", "Place", "where MerchId = 'EN00001'"));
            // A lookup through the local connection finds no entry named Device.
            Assert.Equal(0, module.Query("select * from sys_procedures where name = 'Device'").Rows.Count);
            using (SqlDataReader dr = module.RWebquery("select MerchId from Device"))
            {
                Assert.True(dr.Read());
                Assert.Equal("EN00001", dr.GetString(0));
            }
        }

        [Fact]
        public void ProcedureReadersPassTheirParameter()
        {
            module.NonQuery("create table Customer(CustId int, Name text)");
            module.NonQuery("insert into Customer values(1, 'Asha'), (2, 'Ravi')");
            module.NonQuery("create procedure CustomerByName @Name nvarchar(50) as select CustId from Customer where Name = @Name");
            module.NonQuery("create procedure CustomerById @CustId int as select Name from Customer where CustId = @CustId");
            // Each helper runs the named procedure with its one parameter bound by name and
            // returns an open reader over the result.
            using (SqlDataReader dr = module.stringProcquery("CustomerByName", "@Name", "Ravi"))
            {
                Assert.True(dr.Read());
                Assert.Equal(2, dr.GetInt32(0));
            }
            using (SqlDataReader dr = module.intProcquery("CustomerById", "@CustId", 1))
            {
                Assert.True(dr.Read());
                Assert.Equal("Asha", dr.GetString(0));
                Assert.False(dr.Read());
            }
        }

        [Fact]
        public void ChecksSayWhatTheirNamesSay()
        {
            Assert.True(module.isblank(""));
            Assert.True(module.isblank(null));
            // A single space is not blank here, unlike an empty or null string.
            Assert.False(module.isblank(" "));
            Assert.True(module.checkValidEmail("asha.k@example.co.in"));
            Assert.False(module.checkValidEmail("asha@example"));
            Assert.False(module.checkValidEmail("asha..k@example.com"));
            Assert.True(new module().checkValidString("Pune"));
            Assert.False(new module().checkValidString("Pune1"));
            Assert.True(module.converttobollen("1"));
            Assert.False(module.converttobollen("0"));
            Assert.Equal(12.5f, module.chagetopositive(-12.5f));
            Assert.Equal(3f, module.chagetopositive(3f));
        }

        [Fact]
        public void AmountsInWordsCountInLakhs()
        {
            // The fraction is dropped, so 0.75 reads as zero.
            Assert.Equal("zero ", module.NumberToWords(0.75));
            // 1234567 splits as 12 lakh, 34 thousand and 567; the doubled and trailing spaces are
            // part of the expected text.
            Assert.Equal("twelve Lakh thirty four thousand five hundred  sixty seven ", module.NumberToWords(1234567.89));
            // Above lakhs the words switch to billions: 1000000005 is one billion and five.
            Assert.Equal("one billion  five ", module.NumberToWords(1000000005));
        }

        [Fact]
        public void SavePdfWritesWhatTheReportRenders()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            module.SavePDF(new ReportViewer(), path);
            string pdf = File.ReadAllText(path);
            // Checking the PDF header and end marker shows the file holds a whole document even
            // for an empty viewer.
            Assert.StartsWith("%PDF-", pdf);
            Assert.EndsWith("%%EOF\n", pdf);
            File.Delete(path);
        }

        [Fact]
        public void MessagesReachTheSendingService()
        {
            // Binding port 0 lets the system pick a free port, which is released at once for the
            // HTTP listener to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string outbox = Path.GetTempFileName();
            // The listener writes each message it receives to the outbox file as one tab-separated
            // line.
            HttpListener service = WhatsAppStandIn.Start(port, outbox);
            // Requests under the sending service's address prefix are created by WhatsAppRedirect,
            // which is given the local port, so the calls reach the listener.
            WebRequest.RegisterPrefix("https://whitelable.website/", new WhatsAppRedirect(port));
            // Characters such as &, %, # and ₹ must arrive in the outbox unchanged.
            module.sendmsg("919811100001", "text", "Power is back & battery at 80% #1 ₹", "INS1", "TOKEN1");
            module.SendMediaMsg("919811100002", "media", "Bill", "http://example.com/bill?no=7&year=2026", "INS1", "TOKEN1");
            // With an empty token no third line reaches the outbox.
            module.sendmsg("919811100003", "text", "No token", "INS1", "");
            service.Stop();
            Assert.Equal(new[] { "919811100001\ttext\tPower is back & battery at 80% #1 ₹\t", "919811100002\tmedia\tBill\thttp://example.com/bill?no=7&year=2026" }, File.ReadAllLines(outbox));
            File.Delete(outbox);
        }
    }
}
