using System;

namespace NinjaUI {

	/// <summary>
	/// Marks a string field that holds the name of a sprite in an atlas.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class UISpriteNameAttribute : Attribute {
	}
}
