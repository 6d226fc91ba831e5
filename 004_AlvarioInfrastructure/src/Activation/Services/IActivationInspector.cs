/*
 * Activation contract: Initialize receives the size and count that can be cleaned, and
 * UpdateStorageValue receives the amounts about to be cleaned and returns a bool. Two async calls
 * show activation windows and return an ActivationState.
 */
using Alvario.Infrastructure.Activation.Enums;
using System;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.Activation.Services
{
    public interface IActivationInspector : IDisposable
    {
        bool IsActivated { get; }
        bool LimitIsOver { get; }
        void Initialize(long sizeCanBeCleaned, long countCanBeCleaned);
        Task<ActivationState> ShowActivationWindowsAfter();
        Task<ActivationState> ShowActivationWindowsBefore();
        bool UpdateStorageValue(long sizeWillBeCleaned, long countWillBeCleaned);
    }
}
