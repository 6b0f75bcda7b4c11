using System;

namespace ZalbeRa.Whs.Properties
{
	/// <summary>
	/// Fixed names and addresses of the product.
	/// </summary>
	public static class Constants
	{
		public const string ApplicationName = "ZalbeRa";
		public const string UpdateNotificationId = "ZalbeRaUpdateAvailable";
		public const string HomepageUrl = "http://whsfb.codeplex.com/";
		public const string LicenseUrl = "http://whsfb.codeplex.com/license";
		public const string TelerikHomepageUrl = "http://www.telerik.com/";
	}

	/// <summary>
	/// The product's identity towards the web service.
	/// </summary>
	public static class ZalbeRaVersion
	{
		public static readonly Guid ProductId = new Guid("{5C6E2F0A-8E1B-4B8A-9C47-2D3A61F0B7E4}");
	}
}
