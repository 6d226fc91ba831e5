using System.Windows;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.Common.Interfaces
{
    /// <summary>
    /// Shows one of the program's messages over the owner window; true only when the user
    /// confirms.
    /// </summary>
    public interface IMessageManager
    {
        bool ShowMessage(MessageTypes messageType, Window ownerWindow, params string[] args);
    }
}
