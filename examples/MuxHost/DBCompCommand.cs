/*
 * Runs the dbcomp command: it checks the argument count, drives a CDBComp through setup, creation
 * and polling, then shuts it down and turns the outcome into an exit code.
 */
using System;
using System.Threading;
using DBComp;
using MuxCommon;

namespace MuxHost
{
    internal static partial class Program
    {
        /// <summary>
        /// dbcomp: CDBComp Initialize, SetMoviePlayLists (the example has no play list info of its
        /// own: an empty array), Create, GetProgress until the worker ends, Termination, Clean.
        /// </summary>
        private static int RunDBComp(string[] args)
        {
            // args[0] is the command name, so the three paths need four entries; with fewer the
            // method returns exit code 2.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: MuxHost.exe dbcomp <description.xml> <IMF folder> <output folder>");
                return 2;
            }
            CDBComp comp = new CDBComp(OnError, OnWarning);
            MPLSInfo[] playLists = new MPLSInfo[0];
            StatusInfo info = new StatusInfo();
            ProgressRetCode ret = ProgressRetCode.PROGRESS_ERROR;
            try
            {
                // && short-circuits, so a failing step skips the rest and ret stays
                // PROGRESS_ERROR, which gives exit code 1.
                if (comp.Initialize() && comp.SetMoviePlayLists(ref playLists)
                    && comp.Create(args[1], args[2], args[3], new int[0]))
                {
                    ProgressRetCode last = ProgressRetCode.PROGRESS_ERROR;
                    while ((ret = comp.GetProgress(ref info)) == ProgressRetCode.PROGRESS_RUNNING)
                    {
                        // Prints only when the code changes; while the loop runs it stays
                        // PROGRESS_RUNNING, so this prints once per run.
                        if (ret != last)
                        {
                            PrintProgress("dbcomp", ret, info);
                            last = ret;
                        }
                        Thread.Sleep(50);
                    }
                    PrintProgress("dbcomp", ret, info);
                }
            }
            catch (MuxApplicationException ex)
            {
                OnError(ex.MuxErrorInfo);
            }
            // Reached after a failed step or a caught MuxApplicationException as well, so the
            // worker is stopped and the component cleaned either way.
            comp.Termination(10000);
            comp.Clean();
            return (ret == ProgressRetCode.PROGRESS_COMPLETE && m_errors == 0) ? 0 : 1;
        }
    }
}
