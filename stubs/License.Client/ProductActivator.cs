// Stand-in for the licensing client, whose licence server can't be had here.
// It always refuses: GetActivationStatus never reports a valid licence.
namespace License.Client
{
	/// <summary>
	/// A valid licence of the product.
	/// </summary>
	public class CorrectLicense
	{
	}

	/// <summary>
	/// Settings of the licensing client.
	/// </summary>
	public static class ActivatorSetting
	{
		/// <summary>
		/// Folder that holds the licence file.
		/// </summary>
		public static string Directory { get; set; }
	}

	/// <summary>
	/// Asks the licence server for the activation status of the product.
	/// </summary>
	public class ProductActivator
	{
		/// <summary>
		/// Always null (no valid licence), whatever lies in <see cref="ActivatorSetting.Directory"/>.
		/// </summary>
		public CorrectLicense GetActivationStatus()
		{
			return null;
		}
	}
}
