/*
 * Event data carrying a culture, set once at construction and read-only afterward.
 */
using System.Globalization;

namespace ImageStation
{
	public class CultureChangeEventArgs:System.EventArgs
	{
		public CultureInfo Culture { get; private set; }

		public CultureChangeEventArgs(CultureInfo culture)
		{
			Culture = culture;
		}
	}
}
