using System;

namespace Instantiator {

	/// <summary>
	/// Marks a string property saved like a SerializeProperty whose text is to be translated.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SerializeLocalizablePropertyAttribute : SerializePropertyAttribute {
	}
}
