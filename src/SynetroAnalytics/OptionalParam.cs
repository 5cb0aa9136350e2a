namespace SynetroAnalytics {

	/// <summary>
	/// A parameter an event carries only when it was given one (the field is null otherwise).
	/// </summary>
	public class OptionalParam<T> : Param {

		public T value;

		public static implicit operator OptionalParam<T>(T value) {
			return new OptionalParam<T> { value = value };
		}

		public override object Value { get { return value; } }
	}
}
