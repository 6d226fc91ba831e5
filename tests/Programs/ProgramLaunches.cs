using System;
using System.Collections.Generic;
using System.Text;
using CleanMyPCService;
using HarmonyLib;

namespace Tests.Programs
{
    /// <summary>
    /// Records the programs the service starts in the user's session, at the boundary where
    /// CmpProcessCreation hands them to Windows (Win32API.CreateProcessAsUser, whose Windows calls
    /// Mono lacks): each request is kept as "path parameters" and answered as a start that failed.
    /// The program's path is the one the registry would give.
    /// </summary>
    public sealed class ProgramLaunches : IDisposable
    {
        public const string ProgramPath = @"C:\CleanMyPC\CleanMyPC.exe";

        private static readonly Harmony Harmony = new Harmony("Tests.Programs.ProgramLaunches");
        private static readonly List<string> Requests = new List<string>();
        private readonly string programName = CmpProcessCreation.programName;

        public ProgramLaunches()
        {
            CmpProcessCreation.programName = ProgramPath;
            Harmony.Patch(AccessTools.Method(typeof(Win32API), nameof(Win32API.CreateProcessAsUser)), new HarmonyMethod(typeof(ProgramLaunches), nameof(Record)));
        }

        public string[] Started
        {
            get
            {
                lock (Requests)
                    return Requests.ToArray();
            }
        }

        public void Dispose()
        {
            Harmony.UnpatchAll(Harmony.Id);
            CmpProcessCreation.programName = programName;
            lock (Requests)
                Requests.Clear();
        }

        private static bool Record(string applicationPath, string parameters, ref StringBuilder result, ref bool __result)
        {
            lock (Requests)
                Requests.Add(applicationPath + " " + parameters);
            result = new StringBuilder("recorded");
            __result = false;
            return false;
        }
    }
}
