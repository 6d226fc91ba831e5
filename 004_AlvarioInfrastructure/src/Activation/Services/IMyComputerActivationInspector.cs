/*
 * Extends the activation contract with a settable callback that receives
 * ActivationInspectorCallBack values.
 */
using System;

using Alvario.Infrastructure.Activation.Enums;

namespace Alvario.Infrastructure.Activation.Services
{
    public interface IMyComputerActivationInspector : IActivationInspector
    {
        Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }
    }
}
