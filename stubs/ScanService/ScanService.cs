// Stand-in for the local scanning service that mguardxlib's CMGuardxClientComm talks to over a named
// pipe. It answers the mail settings and the product specification from ScanService.settings,
// scans attachments for the signatures in signatures.txt, scores spam by the phrases in
// spamphrases.txt and appends log lines to ScanService.log, all beside it. The licence state is
// never set by a start or by a file: scanning is "not allowed" unless a test sets ScanningAllowed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;

namespace ScanService
{
    /// <summary>
    /// Serves one request per pipe connection. A listening thread hands each connected instance to
    /// the thread pool, where Serve reads the client's type and a command name, then writes a
    /// status code and a message followed by that command's fields. Any command it does not
    /// recognise gets 101 and the command's name. Settings are read as text, as integers that fall
    /// back to 0, or as flags that are true for any nonzero number, so a missing or non-numeric key
    /// reads as false. Stop raises the stopping flag before it makes its own wake-up connection, so
    /// the listener disposes that instance and ends instead of serving it. Start must have run
    /// before Stop.
    /// </summary>
    public class ScanService
    {
        public const string PipeName = "guardxservice";
        const int RV_OK = 100;
        const int RV_UNKNOWN_COMMAND = 101;

        readonly string m_folder;
        readonly Dictionary<string, string> m_settings = new Dictionary<string, string>();
        readonly List<KeyValuePair<string, byte[]>> m_signatures = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_spamPhrases = new List<string>();
        readonly List<string> m_loggedLines = new List<string>();
        Thread m_thread;
        volatile bool m_stopping;

        /// <summary>
        /// The licence verdict answered as "scanning allowed". Only a test's own call sets it.
        /// </summary>
        public bool ScanningAllowed { get; set; }

        public ScanService(string folder)
        {
            m_folder = folder;
            foreach (string line in DataLines("ScanService.settings"))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    m_settings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            foreach (string line in DataLines("signatures.txt"))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    m_signatures.Add(new KeyValuePair<string, byte[]>(line.Substring(0, separator), Encoding.ASCII.GetBytes(line.Substring(separator + 1))));
            }
            m_spamPhrases.AddRange(DataLines("spamphrases.txt"));
        }

        public ScanService() : this(AppDomain.CurrentDomain.BaseDirectory) { }

        /// <summary>
        /// The settings read from ScanService.settings; a test may change them while the service runs.
        /// </summary>
        public IDictionary<string, string> Settings { get { return m_settings; } }

        public string LogFile { get { return Path.Combine(m_folder, "ScanService.log"); } }

        public List<string> LoggedLines
        {
            get { lock (m_loggedLines) return new List<string>(m_loggedLines); }
        }

        public void Start()
        {
            m_stopping = false;
            m_thread = new Thread(Listen) { IsBackground = true };
            m_thread.Start();
        }

        public void Stop()
        {
            m_stopping = true;
            // A client that connects now ends the wait of the listening pipe.
            try
            {
                using (NamedPipeClientStream wake = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut))
                    wake.Connect(500);
            }
            catch (Exception) { }
            m_thread.Join();
        }

        public static void Main(string[] args)
        {
            ScanService service = args.Length > 0 ? new ScanService(args[0]) : new ScanService();
            service.Start();
            Console.WriteLine("Scanning service stand-in listening on pipe \"" + PipeName + "\"; stop it with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
        }

        IEnumerable<string> DataLines(string fileName)
        {
            string file = Path.Combine(m_folder, fileName);
            if (!File.Exists(file))
                return new string[0];
            return File.ReadAllLines(file, Encoding.UTF8).Where(line => line.Trim().Length > 0 && !line.StartsWith("#"));
        }

        /// <summary>
        /// The next pipe instance is made before a connected one is served, so that a client always
        /// finds one waiting.
        /// </summary>
        void Listen()
        {
            NamedPipeServerStream pipe = NewPipe();
            while (true)
            {
                pipe.WaitForConnection();
                if (m_stopping)
                {
                    pipe.Dispose();
                    break;
                }
                NamedPipeServerStream connected = pipe;
                pipe = NewPipe();
                ThreadPool.QueueUserWorkItem(delegate { Serve(connected); });
            }
        }

        static NamedPipeServerStream NewPipe()
        {
            return new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }

        void Serve(NamedPipeServerStream pipe)
        {
            try
            {
                BinaryReader request = new BinaryReader(pipe);
                BinaryWriter reply = new BinaryWriter(pipe);
                request.ReadUInt32(); // the application type of the client
                string command = request.ReadString();
                switch (command)
                {
                    case "GetMAPISettings":
                        Answer(reply, RV_OK, "");
                        reply.Write(Flag("SaveToQuarantine"));
                        reply.Write(Flag("ScanEmail"));
                        reply.Write(Flag("ShowScanWindow"));
                        reply.Write(Number("BuildNumber"));
                        reply.Write(Number("VdbDate"));
                        reply.Write(Number("DisclaimerReceived"));
                        reply.Write(Number("DisclaimerSent"));
                        reply.Write(Flag("SpamCheck"));
                        reply.Write(Number("SpamAction"));
                        reply.Write(Flag("CloseWindow"));
                        reply.Write(ScanningAllowed);
                        break;
                    case "GetSpecificationValue":
                        Answer(reply, RV_OK, "");
                        foreach (string key in new[] { "ProductName", "ProductType", "ProductSubType", "ContactWebshop", "ContactAdress", "ContactPhone",
                                                       "ContactHomepage", "ContactOffice", "ContactCost", "ContactMail", "ContactName", "ContactVirushotline",
                                                       "AnalysisLab", "LicenseRequiredPageUrl", "VirusFoundPageUrl", "ProductDisplayName" })
                            reply.Write(Text(key));
                        reply.Write(Flag("IsScanningAllowedWithoutLicense"));
                        reply.Write(Flag("IsRightToLeft"));
                        break;
                    case "ScanEmail":
                        request.ReadString(); // file name
                        request.ReadString(); // sender
                        request.ReadString(); // subject
                        byte[] data = request.ReadBytes(request.ReadInt32());
                        Answer(reply, RV_OK, "");
                        reply.Write(m_signatures.Any(signature => Contains(data, signature.Value)));
                        break;
                    case "ScanSpam":
                        string text = string.Join("\n", Enumerable.Range(0, 6).Select(i => request.ReadString()));
                        request.ReadInt32(); // message id
                        Answer(reply, RV_OK, "");
                        reply.Write(m_spamPhrases.Count(phrase => text.IndexOf(phrase, StringComparison.OrdinalIgnoreCase) >= 0));
                        break;
                    case "Log":
                        uint type = request.ReadUInt32();
                        string line = "0x" + type.ToString("X5") + "\t" + request.ReadString();
                        lock (m_loggedLines)
                        {
                            m_loggedLines.Add(line);
                            File.AppendAllText(LogFile, line + Environment.NewLine, new UTF8Encoding(false));
                        }
                        Console.WriteLine(line);
                        Answer(reply, RV_OK, "");
                        break;
                    default:
                        Answer(reply, RV_UNKNOWN_COMMAND, "unknown command " + command);
                        break;
                }
                reply.Flush();
            }
            catch (IOException)
            {
            }
            finally
            {
                pipe.Dispose();
            }
        }

        static void Answer(BinaryWriter reply, int value, string message)
        {
            reply.Write(value);
            reply.Write(message);
        }

        string Text(string key)
        {
            string value;
            return m_settings.TryGetValue(key, out value) ? value : "";
        }

        int Number(string key)
        {
            int value;
            return int.TryParse(Text(key), out value) ? value : 0;
        }

        bool Flag(string key)
        {
            return Number(key) != 0;
        }

        static bool Contains(byte[] data, byte[] signature)
        {
            for (int start = 0; start + signature.Length <= data.Length; start++)
            {
                int i = 0;
                while (i < signature.Length && data[start + i] == signature[i])
                    i++;
                if (i == signature.Length)
                    return true;
            }
            return false;
        }
    }
}
