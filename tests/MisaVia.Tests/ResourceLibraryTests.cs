/*
 * Tests the older resource library's helpers: the CSV writer, file save/read/delete, the agent
 * record service, the delegate command and the SMTP client. Each test makes its own objects,
 * except the agent test, which fills and clears the static AgentConnect lists. The mail test
 * starts a listener on the loopback address and runs ReceiveOneMessage on another task as a
 * one-session SMTP server, then sends mail to it with the client. The Agent collection stops xUnit
 * from running these tests in parallel with other tests in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading.Tasks;
using iSCT;
using iSCTResource;
using Xunit;

namespace MisaVia.Tests
{
    /// <summary>
    /// The jobs of the older resource library (iSCTResource): CSV lines, files, agent records,
    /// commands and plain SMTP mail.
    /// </summary>
    [Collection("Agent")]
    public class ResourceLibraryTests
    {
        public ResourceLibraryTests()
        {
            // xUnit builds a new instance for each test method, so the shim is installed before
            // every test.
            PresentationFrameworkShim.Install();
        }

        /// <summary>
        /// Has only public fields and no properties, so the field name and value lines have content
        /// and the property name line is empty.
        /// </summary>
        public class Sample
        {
            public int Id = 7;
            public string Name = "seven";
        }

        [Fact]
        public void CsvServicesWritesTheNameLineAndTheValueLineOfOneObject()
        {
            var csv = new CSVServices<Sample>();

            Assert.Equal("Id,Name", csv.GetAllFieldNames(new Sample()));
            Assert.Equal("7,seven", csv.GetAllFieldValues(new Sample()));
            Assert.Equal(string.Empty, csv.GetAllPropertyNames(new Sample()));
            // A plain object has no fields, so the value line is an empty string.
            Assert.Equal(string.Empty, new CSVServices<object>().GetAllFieldValues(new object()));
        }

        [Fact]
        public void DirectoryServicesWritesReadsBackAndDeletesAFile()
        {
            var files = new DirectoryServices();
            // A GUID file name keeps separate runs from writing to the same temp file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

            files.CreateAndSaveFile(path, "cycle,error");
            Assert.Equal("cycle,error", files.GetContentsFromFile(path));
            Assert.True(files.DeleteFile(path));
            Assert.False(File.Exists(path));

            // Reading the deleted file throws an IOException whose inner exception is also an
            // IOException, so the service wraps the failure in a new exception.
            var missing = Assert.Throws<IOException>(() => files.GetContentsFromFile(path));
            Assert.IsAssignableFrom<IOException>(missing.InnerException);
        }

        [Fact]
        public void AgentConnectServiceListsCyclesAndErrorsNewestFirst()
        {
            // These lists are static, so they are cleared here and again at the end to keep other
            // tests from seeing these records.
            AgentConnect.Cycles.Clear();
            AgentConnect.Errors.Clear();
            AgentConnect.Cycles.Add(new ISCT_CYCLE_DATA_CLR { SleepTimeStamp = 100, WakeTimeStamp = 200 });
            AgentConnect.Cycles.Add(new ISCT_CYCLE_DATA_CLR { SleepTimeStamp = 300, WakeTimeStamp = 400 });
            AgentConnect.Errors.Add(new ISCT_ERROR_DATA_CLR { ErrorTimeStamp = 150, ErrorCode = 102 });
            AgentConnect.Errors.Add(new ISCT_ERROR_DATA_CLR { ErrorTimeStamp = 350, ErrorCode = 109 });
            var service = new AgentConnectService();

            service.ConnectToAgent();

            Assert.Equal(0u, service.ConnectStatus);
            // The records were added with timestamps 100 then 300, and they come back as 300 then
            // 100.
            Assert.Equal(new long[] { 300, 100 }, service.GetAllCycles().Select(c => c.SleepTimeStamp));
            Assert.Equal(new[] { 109, 102 }, service.GetAllErrors().Select(e => e.ErrorCode));
            Assert.Equal("ISCT_ERROR_BATTERY_LOW", service.GetStringErrorReason(102));
            AgentConnect.Cycles.Clear();
            AgentConnect.Errors.Clear();
        }

        [Fact]
        public void DelegateCommandAsksItsPredicateAndPassesTheParameter()
        {
            string received = null;
            // No predicate is given, so CanExecute returns true for any argument.
            var always = new DelegateCommand<string>(s => received = s);
            var onlyYes = new DelegateCommand<string>(s => received = s, s => s == "yes");

            Assert.True(always.CanExecute("no"));
            Assert.False(onlyYes.CanExecute("no"));
            Assert.True(onlyYes.CanExecute("yes"));
            onlyYes.Execute("yes");
            Assert.Equal("yes", received);
        }

        [Fact]
        public async Task PlainSmtpClientRefusesWhatCanSendRejectsAndDeliversTheRest()
        {
            // The client's Uri names no port, and this listener waits on the standard SMTP port
            // 25.
            var listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            try
            {
                Task<string> server = Task.Run(() => ReceiveOneMessage(listener));
                var client = new IntelSmtpEmailClient(new Uri("smtp://127.0.0.1"));
                var message = new MailMessage("agent@mail.example", "user@mail.example", "Log", "cycle data");

                // A predicate that returns false makes Send return false.
                Assert.False(client.Send(message, m => false));
                Assert.True(client.Send(message, m => m.Subject == "Log"));
                // A 20-second delay stops the test from hanging if the server never finishes its
                // session.
                Assert.Same(server, await Task.WhenAny(server, Task.Delay(TimeSpan.FromSeconds(20))));
                Assert.Contains("cycle data", await server);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when an assertion fails.
                listener.Stop();
            }
        }

        /// <summary>
        /// Answers one SMTP session and returns the text sent after DATA.
        /// </summary>
        private static string ReceiveOneMessage(TcpListener listener)
        {
            // Accepts a single connection, so only one SMTP session is answered.
            using (TcpClient connection = listener.AcceptTcpClient())
            using (NetworkStream stream = connection.GetStream())
            using (var reader = new StreamReader(stream))
            using (var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" })
            {
                string data = string.Empty;
                // An SMTP client waits for the 220 greeting before it sends any command.
                writer.WriteLine("220 test ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("354 go on");
                        // Message lines are read until the single "." line that ends DATA, then
                        // joined with \n.
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            data += line + "\n";
                        }

                        writer.WriteLine("250 queued");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        // Every other command, such as EHLO, MAIL FROM or RCPT TO, gets 250 so the
                        // session continues.
                        writer.WriteLine("250 ok");
                    }
                }

                // Empty if the client quit without sending DATA.
                return data;
            }
        }
    }
}
