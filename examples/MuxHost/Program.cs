/*
 * Picks a runner from the first command-line argument and returns its exit code; a missing or
 * unknown command prints the usage lines and returns 2. The shared handlers print each notice, and
 * OnError also counts it in m_errors, which a runner can check before choosing its own exit code.
 */
using System;
using MuxCommon;

namespace MuxHost
{
    /// <summary>
    /// The example host: loads one component as the authoring application would, prints every
    /// error and warning notice and the progress it polls, and exits non-zero on failure.
    /// </summary>
    internal static partial class Program
    {
        /// <summary>
        /// Static, so each application domain that runs this code keeps its own count.
        /// </summary>
        private static int m_errors;

        private static int Main(string[] args)
        {
            // No arguments gives the empty string, which falls through to the usage branch.
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                case "remotets":
                    return RunRemoteTS(args);
                case "dbcomp":
                    return RunDBComp(args);
                case "fscomp":
                    return RunFSComp(args);
                default:
                    Console.Error.WriteLine("usage: MuxHost.exe fscomp <FSDescriptor.xml>");
                    Console.Error.WriteLine("       MuxHost.exe dbcomp <description.xml> <IMF folder> <output folder>");
                    Console.Error.WriteLine("       MuxHost.exe remotets <port>");
                    return 2;
            }
        }

        private static void OnError(StatusInfo info)
        {
            m_errors++;
            Console.WriteLine("error   {0}: {1}", info.StatusNum, info.ResultTemplate1);
        }

        private static int OnWarning(StatusInfo info)
        {
            Console.WriteLine("warning {0}: {1}", info.StatusNum, info.ResultTemplate1);
            return 0;
        }

        private static void PrintProgress(string step, ProgressRetCode ret, StatusInfo info)
        {
            // The percentage is shown with one decimal, e.g. 12.34 prints as 12.3.
            Console.WriteLine("{0}: {1} {2:0.0}% {3}", step, ret, info.Percentage, info.FileName);
        }
    }
}
