/*
 * Reads storage sizes and free space from QSMMgr and sends them, with this instance's id, to the
 * server. It returns them so the InfoSubmitter base records them as LastInfo after each timed or
 * manual run.
 */
using Microsoft.HomeServer.Controls.QSM;
using ZalbeRa.Net.Contracts;
using ZalbeRa.Whs.Properties;
using ZalbeRa.Whs.Service.ErrorReporting;

namespace ZalbeRa.Whs.Service.Submitters
{
	public sealed class StorageSubmitter : InfoSubmitter<WhsStorageInfo>
	{
		#region Singleton

		public static StorageSubmitter Instance { get; private set; }

		/// <summary>
		/// Creating the instance on first use of the type also starts the base class's submission
		/// timer.
		/// </summary>
		static StorageSubmitter()
		{
			StorageSubmitter.Instance = new StorageSubmitter();
		}

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="StorageSubmitter"/> class.
		/// </summary>
		private StorageSubmitter()
		{

		}

		/// <summary>
		/// Does actual info submission. This method shouldn't be called directly.
		/// </summary>
		/// <returns>Info that was submitted.</returns>
		protected override WhsStorageInfo DoSubmitInternal()
		{
			WhsStorageInfo si = new WhsStorageInfo
			                    	{
			                    		InstanceId = ZalbeRaRegistry.GetInstanceId(),
			                    		AppFoldersSize = QSMMgr.GetAppFoldersSize(),
			                    		BackupSize = QSMMgr.GetBackupSize(),
			                    		OperatingSystemSize = QSMMgr.GetOperatingSystemSize(),
			                    		StorageFreeSpace = QSMMgr.GetStorageFreeSpace(),
			                    		StorageSize = QSMMgr.GetStorageSize(),
			                    		StorageUsedSpace = QSMMgr.GetStorageUsedSpace()
			                    	};
			// The shared-folder sizes come back through ref arguments, so they are filled after
			// the initializer and must be fields of WhsStorageInfo, since C# cannot pass a
			// property by ref.
			QSMMgr.GetSharedFoldersSize(ref si.SharedFoldersSize, ref si.SharedFoldersDupSize);

			using (ZalbeRaServiceClientFactory serviceClientFactory = new ZalbeRaServiceClientFactory())
			{
				serviceClientFactory.CreateChannel().UpdateStorageInfo(si);
			}

			return si;
		}
	}
}
