/*
 * Builds a description of the host from WMI, the Home Server SDK and the file version of qsm.exe,
 * then sends it to the server. InfoSubmitter calls DoSubmitInternal under its lock on each timer
 * tick or SubmitNow. The two WMI queries each have their own guard, so a failure there only leaves
 * their fields at default values. Errors in the remaining steps propagate and fail the whole
 * submission.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using log4net;
using Microsoft.HomeServer.SDK.Interop.v1;
using ZalbeRa.Net.Contracts;
using ZalbeRa.Whs.Properties;

namespace ZalbeRa.Whs.Service.Submitters
{
	public sealed class SystemInfoSubmitter : InfoSubmitter<WhsSystemInfo>
	{
		private readonly WHSInfoClass _whsInfo;

		#region Singleton

		public static SystemInfoSubmitter Instance { get; private set; }

		static SystemInfoSubmitter()
		{
			SystemInfoSubmitter.Instance = new SystemInfoSubmitter(); 
		}

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="SystemInfoSubmitter"/> class.
		/// </summary>
		private SystemInfoSubmitter()
		{
			// The SDK object is initialized once here with the application name, and is later used
			// only to read the domain name.
			_whsInfo = new WHSInfoClass();
			_whsInfo.Init(Constants.ApplicationName);
		}

		/// <summary>
		/// Does actual info submission. This method shouldn't be called directly.
		/// </summary>
		/// <returns>Info that was submitted.</returns>
		protected override WhsSystemInfo DoSubmitInternal()
		{
			WhsSystemInfo si = CreateForCurrentSystem();
			using (ZalbeRaServiceClientFactory serviceClientFactory = new ZalbeRaServiceClientFactory())
			{
				serviceClientFactory.CreateChannel().UpdateSystemInfo(si);
			}
			return si;
		}

		private WhsSystemInfo CreateForCurrentSystem()
		{
			WhsSystemInfo si = new WhsSystemInfo();

			// retrieving OS info (Locale, Version)
			try 
			{ 
				using (ManagementObjectSearcher os_info = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
				using (ManagementObjectCollection os_info_all = os_info.Get())
				using (ManagementObjectCollection.ManagementObjectEnumerator os_info_enum = os_info_all.GetEnumerator())
				{
					// Only the first returned instance is read; when there is no result, the
					// fields keep their defaults.
					if (os_info_enum.MoveNext())
					{
						// Locale arrives as a hexadecimal string, so it is parsed in base 16; for
						// example "0409" becomes 1033.
						si.Locale = Convert.ToInt32(Convert.ToString(os_info_enum.Current["Locale"]), 16);
						si.OsVersion = Convert.ToString(os_info_enum.Current["Version"]);
					} 
				}
			} 
			catch (Exception ex)
			{
				if (_log.IsWarnEnabled)
					_log.Warn("Failed to retrieve OS information", ex);
			}

			// retrieving computer system info (Manufacturer, Model, Timezone, RAM)
			try 
			{ 
				using (ManagementObjectSearcher sys_info = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem"))
				using (ManagementObjectCollection sys_info_all = sys_info.Get())
				using (ManagementObjectCollection.ManagementObjectEnumerator sys_info_enum = sys_info_all.GetEnumerator())
				{
					if (sys_info_enum.MoveNext() )
					{
						si.SystemManufacturer = Convert.ToString(sys_info_enum.Current["Manufacturer"]);
						si.SystemModel = Convert.ToString(sys_info_enum.Current["Model"]);
						si.TimeZone = Convert.ToInt32(sys_info_enum.Current["CurrentTimeZone"]);
						si.TotalRam = Convert.ToInt64(sys_info_enum.Current["TotalPhysicalMemory"]);
					}
				}
			}
				catch (Exception e) 
			{ 
				if (_log.IsWarnEnabled)
					_log.Warn("Failed to retrieve machine information", e);
			}
		
			// These three steps sit outside any try block, so a registry, SDK or missing-file
			// error aborts the submission and is logged by the base class.
			si.InstanceId = ZalbeRaRegistry.GetInstanceId();
			si.WhsDomain = _whsInfo.GetDomainName();
			si.WhsVersion = FileVersionInfo.GetVersionInfo(Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
				@"Windows Home Server\qsm.exe")).FileVersion;

			return si;
		}
	}
}
