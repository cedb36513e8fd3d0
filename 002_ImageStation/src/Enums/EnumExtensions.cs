using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace ImageStation.Enums
{
	public static class EnumExtensions
	{
		/// <summary>
		/// Gives the string description of the specified <see cref="Enum"/>
		/// </summary>
		/// <param name="value">Enum value</param>
		public static string GetDescription(this Enum value)
		{
			if(value == null) {
				throw new System.ArgumentNullException("value");
			}
			string description = value.ToString();
			// A value that matches no single named field, such as a combined flags value, gives a
			// null FieldInfo here and keeps its ToString() text.
			FieldInfo fieldInfo = value.GetType().GetField(description);
			DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo?.GetCustomAttributes(typeof(DescriptionAttribute), false);
			// Only the first DescriptionAttribute is used; without one the enum member name is
			// returned.
			if(attributes != null && attributes.Length > 0) {
				description = attributes[0].Description;
			}
			return description;
		}

		/// <summary>
		/// Returns an IList of KeyValuePair objects representing the specified type in the form:
		/// { Key = enum value, Value = description }
		/// </summary>
		/// <param name="type">The Enum type to convert to an IList.</param>
		public static IList ToList(this Type type)
		{
			if(type == null) {
				throw new ArgumentNullException("type");
			}
			// Entries come in the order Enum.GetValues returns them, so callers can bind the list
			// directly to a combo box.
			ArrayList list = new ArrayList();
			// Enum.GetValues throws an ArgumentException if the type is not an enum.
			Array enumValues = Enum.GetValues(type);
			foreach(Enum value in enumValues) {
				list.Add(new KeyValuePair<Enum, string>(value, GetDescription(value)));
			}
			return list;
		}
	}
}
