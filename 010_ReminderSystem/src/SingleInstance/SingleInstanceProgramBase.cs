using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using ReminderSystem.WCFHelpers;

namespace ReminderSystem.SingleInstance
{
    /// <summary>
    /// The start of a program that runs once: the first process hosts ISingleInstanceService at the
    /// address the program gives for its process id and runs; a later process hands its arguments
    /// to a running one whose id matches ProgramId and ends. The check runs under a named semaphore
    /// so two processes started together cannot both become the first. The force argument makes a
    /// process the first whatever runs already.
    /// </summary>
    public abstract class SingleInstanceProgramBase
    {
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
        private sealed class SingleInstanceService : ISingleInstanceService
        {
            private readonly SingleInstanceProgramBase program;

            public SingleInstanceService(SingleInstanceProgramBase program)
            {
                this.program = program;
            }

            public string GetID() => program.ProgramId;

            public void SendArguments(string[] args) => program.OnExternalArgumentsArrived(args);
        }

        public SingleInstanceImplementation ImplementationUsed { get; set; }

        public abstract string ForceFirstInstanceCommandLineArgument { get; }

        public abstract string OtherProcessesExecutionLockingSemaphoreName { get; set; }

        public abstract string ProgramId { get; set; }

        public abstract WCFUriBase GetSingleInstanceWcfUri(int processId);

        public abstract void OnExternalArgumentsArrived(string[] args);

        public abstract void RunFirstInstance(List<string> argsList);

        public abstract void RunSecondInstance(List<string> argsList);

        public int Run(string[] args)
        {
            List<string> argsList = new List<string>(args);
            bool forced = argsList.Remove(ForceFirstInstanceCommandLineArgument);
            bool isFirst;
            ServiceHost host = null;

            using (Semaphore semaphore = new Semaphore(1, 1, OtherProcessesExecutionLockingSemaphoreName))
            {
                semaphore.WaitOne();
                try
                {
                    isFirst = forced || !SendToRunningInstance(argsList.ToArray());
                    if (isFirst)
                        host = OpenHost();
                }
                finally
                {
                    semaphore.Release();
                }
            }

            if (!isFirst)
            {
                RunSecondInstance(argsList);
                return 0;
            }

            try
            {
                RunFirstInstance(argsList);
            }
            finally
            {
                host?.Abort();
            }

            return 0;
        }

        /// <summary>
        /// Null when the endpoint cannot be opened; the process then runs as the first one all the
        /// same, unreachable by later ones.
        /// </summary>
        private ServiceHost OpenHost()
        {
            ServiceHost host = new ServiceHost(new SingleInstanceService(this));
            try
            {
                host.AddServiceEndpoint(typeof(ISingleInstanceService), new NetNamedPipeBinding(NetNamedPipeSecurityMode.None),
                    GetSingleInstanceWcfUri(Process.GetCurrentProcess().Id).FullAddress);
                host.Open();
                return host;
            }
            catch (Exception)
            {
                host.Abort();
                return null;
            }
        }

        /// <summary>
        /// True once a running process of the same executable answered with this program's id and
        /// took the arguments. A process that cannot be reached is passed over.
        /// </summary>
        private bool SendToRunningInstance(string[] args)
        {
            Process current = Process.GetCurrentProcess();

            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id == current.Id)
                    continue;

                ChannelFactory<ISingleInstanceService> factory = new ChannelFactory<ISingleInstanceService>(
                    new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), GetSingleInstanceWcfUri(process.Id).FullAddress);
                try
                {
                    ISingleInstanceService channel = factory.CreateChannel();
                    if (channel.GetID() == ProgramId)
                    {
                        channel.SendArguments(args);
                        factory.Close();
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                factory.Abort();
            }

            return false;
        }
    }
}
