/*
 * Description attribute whose text is looked up by resource key when the attribute is constructed.
 */
using System.ComponentModel;
using ImageStation.Properties;

namespace ImageStation.Enums
{
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string resourceKey)
			: base(Resources.ResourceManager.GetString(resourceKey))
		{
		}
	}
}
