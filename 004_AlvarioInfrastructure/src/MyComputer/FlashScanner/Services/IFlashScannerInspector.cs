/*
 * Extends IScannerInspector with start and finish calls for scan and clean, a Reset, and a
 * callback taking ActivationInspectorCallBack. It also has paired getters for the current or a new
 * cancellation token and pause token.
 */
using System;
using System.Threading;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.Services
{
    public interface IFlashScannerInspector : IScannerInspector
    {
        Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }
        void FinishClean();
        void FinishScan();
        CancellationToken GetCancellationToken();
        CancellationToken GetNewCancellationToken();
        PauseToken GetNewPauseToken();
        PauseToken GetPauseToken();
        void Reset();
        void StartClean();
        void StartScan();
    }
}
