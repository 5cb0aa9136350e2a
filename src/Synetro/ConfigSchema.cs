using System;

namespace Synetro {

	/// <summary>
	/// Attributes that tell the config editor how to show config members. The game reads none of them.
	/// </summary>
	public static class ConfigSchema {

		/// <summary>
		/// The title of each entry of a list, filled in from the entry's members.
		/// </summary>
		public class HeaderTemplateAttribute : Attribute {
			public HeaderTemplateAttribute(string template) {
				this.Template = template;
			}

			public string Template { get; private set; }
		}

		public class ArrayFormatAttribute : Attribute {
			public enum ArrayFormat {
				tabs
			}

			public ArrayFormatAttribute(ArrayFormat format) {
				this.Format = format;
			}

			public ArrayFormat Format { get; private set; }
		}

		/// <summary>
		/// Left out of the editor.
		/// </summary>
		public class IgnorePropertyAttribute : Attribute {
		}

		/// <summary>
		/// The value is an inventory item id.
		/// </summary>
		public class InventoryItemsAttribute : Attribute {
		}
	}
}
