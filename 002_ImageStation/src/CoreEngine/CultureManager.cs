using System;
using System.Globalization;
using System.Threading;
using ImageStation;

namespace CoreEngine
{
	/// <summary>
	/// Switches the language of the user interface.
	/// </summary>
	public class CultureManager
	{
		private static readonly CultureManager _instance = new CultureManager();

		public static CultureManager Instance
		{
			get { return _instance; }
		}

		public event EventHandler<CultureChangeEventArgs> CultureChanged;

		/// <summary>
		/// Sets the culture and the UI culture of the current thread, so that every form and resource
		/// read after it uses that culture, then raises <see cref="CultureChanged"/>.
		/// </summary>
		/// <param name="cultureName">Culture name, such as "pl"</param>
		public void ChangeCulture(string cultureName)
		{
			var culture = CultureInfo.GetCultureInfo(cultureName);
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;

			CultureChanged?.Invoke(this, new CultureChangeEventArgs(culture));
		}
	}
}
