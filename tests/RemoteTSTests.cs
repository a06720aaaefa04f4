/*
 * Tests RemoteTSWapper over .NET Remoting. A second application domain hosts the class as a
 * client-activated type on a loopback TCP channel. Tests create instances there through its URL,
 * passing delegates bound to MarshalByRefObject clients so the server can call back across the
 * channel. One job runs at a time: a second client's Initialize fails until the first terminates.
 * A watchdog polls each client's CanConnectionClose and closes the job once it answers true. RtsEv
 * events in the server domain are logged as "status clip percent" in an EventLog owned by the test
 * domain.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using MuxCommon;
using RemoteTS;
using Xunit;

namespace Tests
{
    public class RemoteTSTests
    {
        // The host's events, recorded across the application domain boundary.
        public class EventLog : MarshalByRefObject
        {
            /// <summary>
            /// The list is synchronized because entries arrive through remoting calls from the
            /// server domain while the test thread reads and clears it.
            /// </summary>
            public readonly ArrayList Events = ArrayList.Synchronized(new ArrayList());
            public void Add(string e) { Events.Add(e); }
        }

        // A client's callbacks, called back by the server through the channel.
        public class Client : MarshalByRefObject
        {
            /// <summary>
            /// False until a test sets it; the watchdog reads it through CanConnectionClose.
            /// </summary>
            public bool Closing;
            public void OnError(StatusInfo info) { }
            public int OnWarning(StatusInfo info) { return 0; }
            public bool CanConnectionClose() { return Closing; }
        }

        // The server's side, in a class of its own: the server domain must not run this class's
        // static initializers again.
        private static class Server
        {
            public static void RegisterChannel(int port)
            {
                Hashtable props = new Hashtable();
                props["port"] = port;
                props["bindTo"] = "127.0.0.1";
                // Each channel is named after its port, so the server's channel and the client's
                // port-0 channel get different names.
                props["name"] = "tcp" + port;
                BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
                // Full deserialization is needed so the server can accept the delegates and
                // MarshalByRefObject references that clients pass to the constructor.
                server.TypeFilterLevel = TypeFilterLevel.Full;
                ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server), false);
            }

            public static void ServeRemoteTS()
            {
                // The port arrives through domain data because DoCallBack passes no arguments.
                RegisterChannel((int)AppDomain.CurrentDomain.GetData("port"));
                RemotingConfiguration.RegisterActivatedServiceType(typeof(RemoteTSWapper));
                // The watchdog's 20 s period, shortened for the test.
                typeof(RemoteTSWapper).GetField("Interval", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 200);
                EventLog log = (EventLog)AppDomain.CurrentDomain.GetData("log");
                // An empty clip name leaves two spaces, as in "RTS_EXCUTE  0".
                RemoteTSWapper.RtsEv += (s, e) => log.Add(e.RSts + " " + e.clipName + " " + e.fPer);
            }
        }

        private static readonly EventLog s_log = new EventLog();
        /// <summary>
        /// s_log is declared first because static fields initialize in text order, and StartServer
        /// passes s_log to the server domain.
        /// </summary>
        private static readonly string s_url = StartServer();

        // The server runs in an application domain of its own, as it would in its own program.
        private static string StartServer()
        {
            // Binding to port 0 yields a free port. The probe is then stopped so the server domain
            // can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            AppDomainSetup setup = new AppDomainSetup();
            // The server domain loads assemblies from the test binaries' folder, so it finds the
            // same assemblies as the test domain.
            setup.ApplicationBase = System.IO.Path.GetDirectoryName(typeof(RemoteTSTests).Assembly.Location);
            AppDomain server = AppDomain.CreateDomain("server", null, setup);
            server.SetData("port", port);
            server.SetData("log", s_log);
            server.DoCallBack(Server.ServeRemoteTS);
            // This domain also needs a channel, on a system-chosen port, to receive the server's
            // calls back to Client objects.
            Server.RegisterChannel(0);
            return "tcp://127.0.0.1:" + port;
        }

        private static RemoteTSWapper Create(Client client)
        {
            ErrorDelegate e = client.OnError;
            WarningDelegate w = client.OnWarning;
            RemoteTSWapper.CanConnectionClose c = client.CanConnectionClose;
            // UrlAttribute creates the object in the server domain and passes the error, warning
            // and close-check delegates to its constructor.
            return (RemoteTSWapper)Activator.CreateInstance(typeof(RemoteTSWapper), new object[] { e, w, c },
                new object[] { new UrlAttribute(s_url) });
        }

        [Fact]
        public void ARemoteClientRunsOneJobAndASecondClientIsRefused()
        {
            s_log.Events.Clear();
            RemoteTSWapper first = Create(new Client()), second = Create(new Client());
            Assert.True(first.Initialize());
            first.SetExecPCNameAndPort("server:1", "client 1");

            // While the first job is open, Initialize fails, and later commands from the second
            // client throw MUX_GENERAL_FAULT with a server time-out text.
            Assert.False(second.Initialize());
            var ex = Assert.Throws<MuxApplicationException>(() => second.SetDriveType(MuxDriveType.BLU_RAY));
            Assert.Equal(MuxStatusCode.MUX_GENERAL_FAULT, ex.MuxErrorInfo.StatusNum);
            Assert.Contains("server time out", ex.MuxErrorInfo.ResultTemplate1);
            Assert.False(second.Clean());

            StatusInfo info;
            Assert.True(first.SetDriveType(MuxDriveType.BLU_RAY));
            Assert.True(first.ConnectM2ts("00001.m2ts"));
            // ConnectM2ts leaves the job running until Create completes it.
            Assert.Equal(ProgressRetCode.PROGRESS_RUNNING, first.GetProgress(out info));
            Assert.True(first.Pause());
            Assert.True(first.Resume());
            Assert.True(first.Create());
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, first.GetProgress(out info));
            Assert.Equal("00001.m2ts", info.FileName);
            Assert.True(first.Termination(0));
            Assert.True(second.Initialize());
            second.Termination(0);

            // The events must match in order. Each Termination logs RTS_WAIT, and the second
            // client's Initialize logs RTS_EXCUTE only after the first job has ended.
            Assert.Equal(new object[] { "RTS_EXCUTE  0", "RTS_EXCUTE 00001.m2ts 0", "RTS_PAUSE  0",
                "RTS_EXCUTE 00001.m2ts 100", "RTS_WAIT  0", "RTS_EXCUTE  0", "RTS_WAIT  0" }, s_log.Events.ToArray());
        }

        [Fact]
        public void TheWatchdogClosesTheJobOfAClientThatIsGoneAndItsProgressPollFails()
        {
            Client gone = new Client();
            RemoteTSWapper job = Create(gone);
            Assert.True(job.Initialize());
            s_log.Events.Clear();
            gone.Closing = true;
            // Waits at most 50 × 100 ms = 5 s for the watchdog to close the job.
            for (int i = 0; i < 50 && !s_log.Events.Contains("RTS_WAIT  0"); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("RTS_WAIT  0", s_log.Events.ToArray());
            // The closed job's client polling its progress gets the fault, not a crash.
            StatusInfo info;
            var ex = Assert.Throws<MuxApplicationException>(() => job.GetProgress(out info));
            Assert.Equal(MuxStatusCode.MUX_GENERAL_FAULT, ex.MuxErrorInfo.StatusNum);
            // Once the watchdog has closed the job, a new client can initialize.
            RemoteTSWapper next = Create(new Client());
            Assert.True(next.Initialize());
            next.Termination(0);
        }
    }
}
