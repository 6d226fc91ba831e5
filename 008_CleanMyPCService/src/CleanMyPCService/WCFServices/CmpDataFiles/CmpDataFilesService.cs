using System;
using System.Linq;
using System.ServiceModel;
using Common.CmpDataFilesServiceReference;

namespace CleanMyPCService.WCFServices.CmpDataFiles
{
	/// <summary>
	/// Single instance, so the same object serves every client; as written, reads always return
	/// null and saves do nothing.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class CmpDataFilesService : ICmpDataFilesService
	{
		public byte[] GetCleanMyPCDataFileContent(string fileName)
		{
			return null;
		}

		public void SaveCleanMyPCDataFileContent(string fileName, byte[] content)
		{
		}
	}
}
