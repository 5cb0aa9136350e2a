using System;

namespace Instantiator {

	/// <summary>
	/// Marks a property that is saved with an object placed by the instantiator tools, as a
	/// serialized field is; order ranks it among the others.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SerializePropertyAttribute : Attribute {

		public SerializePropertyAttribute(int order = 0) {
			this.Order = order;
		}

		public int Order { get; private set; }
	}
}
