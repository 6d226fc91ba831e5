using System.ServiceModel;

namespace ReminderSystem.SingleInstance
{
   /// <summary>
   /// Exposed over WCF so a second launch can reach the running instance; SendArguments is one-way,
   /// so the caller neither waits for nor receives errors from processing.
   /// </summary>
   [ServiceContract]
   public interface ISingleInstanceService
   {
      #region Public Methods Members

      /// <summary>
      /// Gets unique identifier of application.
      /// </summary>
      /// <returns>String identifier.</returns>
      [OperationContract]
      string GetID();

      /// <summary>
      /// Sends a command line arguments to application.
      /// </summary>
      /// <param name="args">The set of arguments.</param>
      [OperationContract(IsOneWay = true)]
      void SendArguments(string[] args);

      #endregion
   }
}
