/*
 * Collects the add-ins listed under the Home Server registered-additions registry key and sends
 * them, with this instance's id, to the server. InfoSubmitter calls DoSubmitInternal on its timer
 * or from SubmitNow and keeps the returned list as LastInfo.
 */
using System;
using System.Collections.Generic;
using log4net;
using Microsoft.Win32;
using ZalbeRa.Net.Contracts;
using ZalbeRa.Whs.Properties;

namespace ZalbeRa.Whs.Service.Submitters
{
	public sealed class AddinsSubmitter : InfoSubmitter<IEnumerable<WhsAddinInfo>>
	{
		#region Singleton

		public static AddinsSubmitter Instance { get; private set; }

		/// <summary>
		/// Runs on first use of the type and creates the single instance, whose base constructor
		/// starts the periodic submission timer.
		/// </summary>
		static AddinsSubmitter()
		{
			AddinsSubmitter.Instance = new AddinsSubmitter();
		}

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="AddinsSubmitter"/> class.
		/// </summary>
		private AddinsSubmitter()
		{

		}

		/// <summary>
		/// Does actual info submission. This method shouldn't be called directly.
		/// </summary>
		/// <returns>Info that was submitted.</returns>
		protected override IEnumerable<WhsAddinInfo> DoSubmitInternal()
		{
			List<WhsAddinInfo> addins = new List<WhsAddinInfo>();

			using (RegistryKey registeredAddins = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows Home Server\RegisteredAdditions"))
			{
				foreach (string keyName in registeredAddins.GetSubKeyNames())
				{
					// Each sub-key is parsed on its own, so a name that is not a GUID or a key
					// that cannot be read is logged and skipped without losing the other add-ins.
					try
					{
						using (RegistryKey addinKey = registeredAddins.OpenSubKey(keyName))
						{
							WhsAddinInfo ai = new WhsAddinInfo
							                  	{
							                  		ProductCode = new Guid(keyName),
							                  		Author = Convert.ToString(addinKey.GetValue("Manufacturer")),
							                  		Title = Convert.ToString(addinKey.GetValue("Title")),
							                  		Version = Convert.ToString(addinKey.GetValue("Version"))
							                  	};
							addins.Add(ai);
						}
					}
					catch (Exception ex)
					{
						if (_log.IsWarnEnabled)
							_log.Warn("Failed to parse add-in info from registry sub-key: " + keyName, ex);
					}
				}
			}

			// The list is sent even when it is empty, and the factory is disposed right after the
			// call.
			using (ZalbeRaServiceClientFactory scf = new ZalbeRaServiceClientFactory())
			{
				scf.CreateChannel().UpdateInstalledAddins(ZalbeRaRegistry.GetInstanceId(), addins);
			}

			return addins;
		}
	}
}
