using System;
using Microsoft.Win32;

namespace ZalbeRa.Whs
{
	/// <summary>
	/// The product's values in the registry (HKLM\SOFTWARE\ZalbeRa).
	/// </summary>
	public static class ZalbeRaRegistry
	{
		private const string KeyPath = @"SOFTWARE\ZalbeRa";
		private static readonly object _lock = new object();
		private static Guid _instanceId;

		/// <summary>
		/// This server's instance id: made at the first call on this server and kept in the
		/// registry, so every later call and every process gets the same id.
		/// </summary>
		public static Guid GetInstanceId()
		{
			lock (_lock)
			{
				if (_instanceId == Guid.Empty)
				{
					using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
					{
						string id = key.GetValue("InstanceId") as string;
						if (id == null)
						{
							id = Guid.NewGuid().ToString();
							key.SetValue("InstanceId", id);
							// Written to disk at once, so that other processes read the same id.
							key.Flush();
						}
						_instanceId = new Guid(id);
					}
				}
				return _instanceId;
			}
		}
	}
}
