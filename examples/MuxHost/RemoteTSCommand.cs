/*
 * Runs a RemoteTSWapper server and two clients in one process over .NET Remoting. The default
 * domain registers a TCP channel on the given port and the wrapper type for client activation. A
 * second application domain then registers its own callback channel, creates two wrappers at the
 * server and drives a job through the first one. The clients' callbacks are marshalled by
 * reference, so the server's error and warning calls run back in the client domain. The exit code
 * travels back through that domain's data slot "result".
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using MuxCommon;
using RemoteTS;

namespace MuxHost
{
    internal static partial class Program
    {
        /// <summary>
        /// A client's side: the callbacks the server calls back through the channel.
        /// </summary>
        private class RemoteClient : MarshalByRefObject
        {
            /// <summary>
            /// Runs in the domain that created this object, so it increments that domain's
            /// m_errors, which RunClients checks at the end.
            /// </summary>
            public void OnError(StatusInfo info) { Program.OnError(info); }
            public int OnWarning(StatusInfo info) { return Program.OnWarning(info); }
            /// <summary>
            /// Passed to each wrapper as its CanConnectionClose delegate, and it always answers
            /// false.
            /// </summary>
            public bool CanConnectionClose() { return false; }
        }

        private static void OnRtsEvent(object sender, RemoteTSWapper.RTSEventArgs e)
        {
            Console.WriteLine("host: {0} {1} {2:0.0}% client={3}", e.RSts, e.clipName, e.fPer, RemoteTSWapper.GetClientName());
        }

        /// <summary>
        /// Registers a TCP channel on 127.0.0.1 (<paramref name="port"/> 0: any free port, for
        /// the client's callbacks) that accepts delegates and object references.
        /// </summary>
        private static void RegisterChannel(int port)
        {
            Hashtable props = new Hashtable();
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            // The port is part of the name, so the server's channel and the client's port-0
            // channel get different names ("tcp9000", "tcp0"); each domain registers only one.
            props["name"] = "tcp" + port;
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            // Full lets the receiving side deserialize the delegates and marshalled object
            // references that are passed as constructor arguments; the default Low level refuses
            // them.
            server.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server), false);
        }

        /// <summary>
        /// Creates a RemoteTSWapper at <paramref name="url"/> bound to the client's callbacks.
        /// </summary>
        private static RemoteTSWapper CreateRemoteTS(string url, RemoteClient client)
        {
            ErrorDelegate e = new ErrorDelegate(client.OnError);
            WarningDelegate w = new WarningDelegate(client.OnWarning);
            RemoteTSWapper.CanConnectionClose c = new RemoteTSWapper.CanConnectionClose(client.CanConnectionClose);
            // With the UrlAttribute this is client activation: the constructor runs at the server
            // with the three delegates. Their targets are MarshalByRefObjects, so the server's
            // calls come back over this domain's channel.
            return (RemoteTSWapper)Activator.CreateInstance(typeof(RemoteTSWapper), new object[] { e, w, c },
                new object[] { new UrlAttribute(url) });
        }

        private static int RunRemoteTS(string[] args)
        {
            int port;
            // A missing or non-numeric port prints the usage and gives 2, as Main does.
            if (args.Length < 2 || !int.TryParse(args[1], out port))
            {
                Console.Error.WriteLine("usage: MuxHost.exe remotets <port>");
                return 2;
            }
            // The server's part: the channel, the registration and the events.
            RegisterChannel(port);
            // Lets clients create RemoteTSWapper instances at this server's URL.
            RemotingConfiguration.RegisterActivatedServiceType(typeof(RemoteTSWapper));
            // OnRtsEvent is subscribed in the default domain, so the host lines print from here.
            RemoteTSWapper.RtsEv += OnRtsEvent;
            try
            {
                // The clients run in an application domain of their own, as they would in their
                // own program.
                AppDomain clients = AppDomain.CreateDomain("clients");
                clients.SetData("url", "tcp://127.0.0.1:" + port);
                // DoCallBack runs the static RunClients inside the new domain and returns when it
                // does. An exception thrown there comes back through this call, and the finally
                // still unsubscribes.
                clients.DoCallBack(RunClients);
                // RunClients stores 1 before anything else, so an early return still yields a
                // failure code.
                return (int)clients.GetData("result");
            }
            finally
            {
                // The wrapper's finalizer may raise the event again at exit.
                RemoteTSWapper.RtsEv -= OnRtsEvent;
            }
        }

        private static void RunClients()
        {
            string url = (string)AppDomain.CurrentDomain.GetData("url");
            AppDomain.CurrentDomain.SetData("result", 1);
            // Port 0 lets the system pick a free port for the server's calls back into this
            // domain.
            RegisterChannel(0);
            RemoteTSWapper first = CreateRemoteTS(url, new RemoteClient());
            if (!first.Initialize())
            {
                Console.WriteLine("client 1: Initialize refused");
                return;
            }
            first.SetExecPCNameAndPort(url.Substring(6), "client 1");
            Console.WriteLine("client 1: core {0}.{1}", first.GetTSCoreVersionNumber(), first.GetMinorVersion());

            RemoteTSWapper second = CreateRemoteTS(url, new RemoteClient());
            // A second client tries to initialize while the first is initialized; the outcome is
            // only printed and does not affect the result.
            Console.WriteLine("client 2: Initialize {0}", second.Initialize() ? "accepted" : "refused");
            try
            {
                // A MuxApplicationException here is printed and does not change the result.
                second.SetDriveType(MuxDriveType.BLU_RAY);
            }
            catch (MuxApplicationException ex)
            {
                Console.WriteLine("client 2: {0}: {1}", ex.MuxErrorInfo.StatusNum, ex.MuxErrorInfo.ResultTemplate1);
            }

            StatusInfo info;
            // && stops at the first call that returns false, which leaves ok false and sends none
            // of the remaining calls.
            bool ok = first.SetDriveType(MuxDriveType.BLU_RAY)
                && first.SetApplicationType(MuxAppType.MAIN_MOVIE)
                && first.SetBufferSize(0x100000, 0x100000)
                && first.ConnectM2ts("00001.m2ts")
                && first.AddEs(new AddEsPram());
            // Progress is printed here whatever ok is.
            PrintProgress("client 1", first.GetProgress(out info), info);
            // Pause, Resume and Create run only if every set-up call succeeded.
            ok = ok && first.Pause() && first.Resume() && first.Create();
            ProgressRetCode ret = first.GetProgress(out info);
            PrintProgress("client 1", ret, info);
            first.Termination(5000);
            // Shows whether the server accepts the second client once the first has terminated.
            Console.WriteLine("client 2: Initialize after the job {0}", second.Initialize() ? "accepted" : "refused");
            second.Termination(5000);
            // The result is 0 only when every call succeeded, the last progress was complete and
            // no error callback ran in this domain; otherwise it is 1.
            AppDomain.CurrentDomain.SetData("result", ok && ret == ProgressRetCode.PROGRESS_COMPLETE && m_errors == 0 ? 0 : 1);
        }
    }
}
