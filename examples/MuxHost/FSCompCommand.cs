/*
 * Runs the fscomp command: a CFSComp is configured, then two polled steps run in order, allocation
 * before image creation, and the final status becomes the exit code. PollFSComp is the wait loop
 * shared by both steps.
 */
using System;
using System.Threading;
using FSComp;
using MuxCommon;

namespace MuxHost
{
    internal static partial class Program
    {
        /// <summary>
        /// fscomp: CFSComp Initialize, SetFilePath, SetDriveType(DRIVE_TYPE_DVD), StartAllocation,
        /// GetProgress until the allocation ends, CreateImage, GetProgress until the image is
        /// written, GetLastError on failure, Termination.
        /// </summary>
        private static int RunFSComp(string[] args)
        {
            // args[0] is the command name; without a descriptor path the method returns exit code
            // 2.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MuxHost.exe fscomp <FSDescriptor.xml>");
                return 2;
            }
            CFSComp comp = new CFSComp(OnError, OnWarning);
            ProgressRetCode ret = ProgressRetCode.PROGRESS_ERROR;
            // Order matters: CreateImage is called only after allocation polling reports
            // PROGRESS_COMPLETE, and any false result leaves ret at PROGRESS_ERROR.
            if (comp.Initialize() && comp.SetFilePath(args[1]) && comp.SetDriveType(MuxDriveType.DRIVE_TYPE_DVD)
                && comp.StartAllocation() && PollFSComp(comp, "allocation") == ProgressRetCode.PROGRESS_COMPLETE
                && comp.CreateImage())
            {
                ret = PollFSComp(comp, "image");
            }
            if (ret != ProgressRetCode.PROGRESS_COMPLETE)
            {
                Console.WriteLine("fscomp: {0}", comp.GetLastError());
            }
            comp.Termination(10000);
            return (ret == ProgressRetCode.PROGRESS_COMPLETE && m_errors == 0) ? 0 : 1;
        }

        // Polls until the step ends, printing each change.
        private static ProgressRetCode PollFSComp(CFSComp comp, string step)
        {
            StatusInfo info = new StatusInfo();
            ProgressRetCode ret;
            string last = null;
            do
            {
                // Sleeping before the poll spaces every call, including the first, by 20 ms.
                Thread.Sleep(20);
                ret = comp.GetProgress(ref info);
                // Unlike the dbcomp loop, the change key includes percentage and file name, so
                // progress within a running step is printed.
                string now = ret + " " + info.Percentage + " " + info.FileName;
                if (now != last)
                {
                    PrintProgress(step, ret, info);
                    last = now;
                }
            }
            while (ret == ProgressRetCode.PROGRESS_RUNNING);
            return ret;
        }
    }
}
