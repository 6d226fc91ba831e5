/*
 * Event data for uninstall progress, always carrying a session id, a process state and the program
 * concerned. The four constructors fill different subsets. The first two report an
 * UninstallObjectState, with an optional message. The third reports one leftover item with its
 * LeftoverObjectState. The fourth reports a list of leftovers with a reboot flag that defaults to
 * false. Properties the chosen constructor leaves out keep their default values, so which fields
 * mean anything depends on the constructor used.
 */
using System;
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.Explorer
{
    public class UninstallObjectEventArgs : EventArgs
    {
        public UninstallObjectEventArgs(int sesionId, UninstallProcessState processState,
            IInstalledProgramModel installedProgramModel,
            UninstallObjectState objectState)
        {
            ProcessState = processState;
            InstalledProgramModel = installedProgramModel;
            ObjectState = objectState;
            SesionId = sesionId;
        }

        public UninstallObjectEventArgs(int sesionId, UninstallProcessState processState,
            IInstalledProgramModel installedProgramModel,
            UninstallObjectState objectState, string messageInfo)
        {
            ProcessState = processState;
            InstalledProgramModel = installedProgramModel;
            ObjectState = objectState;
            MessageInfo = messageInfo;
            SesionId = sesionId;
        }

        public UninstallObjectEventArgs(int sesionId, UninstallProcessState processState,
            IInstalledProgramModel installedProgramModel,
            ILeftoverItemHierarchicalModel programLeftoverHierarchical,
            LeftoverObjectState leftoverObjectState)
        {
            ProcessState = processState;
            LeftoverObjectState = leftoverObjectState;
            InstalledProgramModel = installedProgramModel;
            ProgramLeftoverHierarchical = programLeftoverHierarchical;
            SesionId = sesionId;
        }


        /// <summary>
        /// ProgramLeftovers has no setter, so only this constructor assigns it; with any other
        /// constructor it stays null.
        /// </summary>
        public UninstallObjectEventArgs(int sesionId, UninstallProcessState processState,
            IInstalledProgramModel installedProgramModel,
            LeftoverObjectState leftoverObjectState, List<ILeftoverItemHierarchicalModel> programLeftovers,
            bool removeAfterReboot = false)
        {
            ProcessState = processState;
            LeftoverObjectState = leftoverObjectState;
            InstalledProgramModel = installedProgramModel;
            SesionId = sesionId;
            // The caller's list is stored by reference, not copied, so later changes to it show
            // through this property.
            ProgramLeftovers = programLeftovers;
            RemoveAfterReboot = removeAfterReboot;
        }

        public IInstalledProgramModel InstalledProgramModel { get; set; }


        /// <summary>
        /// No constructor sets IsUsingTraces; it stays false unless assigned afterwards.
        /// </summary>
        public bool IsUsingTraces { get; set; }

        public LeftoverObjectState LeftoverObjectState { get; set; }

        public string MessageInfo { get; set; }

        public UninstallObjectState ObjectState { get; set; }

        public UninstallProcessState ProcessState { get; set; }

        public ILeftoverItemHierarchicalModel ProgramLeftoverHierarchical { get; set; }
        public List<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; }

        public bool RemoveAfterReboot { get; set; }

        public int SesionId { get; set; }
    }
}
