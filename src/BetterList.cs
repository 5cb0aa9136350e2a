/// <summary>
/// A growing array that keeps its buffer when cleared, so a mesh rebuilt every frame allocates
/// nothing but the arrays it hands out. size is the number of items in use.
/// </summary>
public class BetterList<T> {
	T[] buffer = new T[0];
	public int size;

	public void Add(T item) {
		if (size == buffer.Length) {
			System.Array.Resize(ref buffer, size == 0 ? 32 : size * 2);
		}
		buffer[size++] = item;
	}

	public void Clear() {
		size = 0;
	}

	public T[] ToArray() {
		T[] items = new T[size];
		System.Array.Copy(buffer, items, size);
		return items;
	}
}
