namespace SynetroAnalytics {

	/// <summary>
	/// A parameter every event of its kind carries.
	/// </summary>
	public class RequiredParam<T> : Param {

		public T value;

		public static implicit operator RequiredParam<T>(T value) {
			return new RequiredParam<T> { value = value };
		}

		public override object Value { get { return value; } }
	}
}
