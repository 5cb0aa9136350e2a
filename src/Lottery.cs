using System.Collections.Generic;

/// <summary>
/// Picks items at random in proportion to their weights, using UnityEngine.Random.
/// </summary>
public class Lottery<T> {
	readonly List<float> weights = new List<float>();
	readonly List<T> items = new List<T>();

	public Lottery() {
	}

	/// <summary>
	/// Every item gets weight 1.
	/// </summary>
	public Lottery(IEnumerable<T> items) {
		foreach (T item in items) {
			Add(1f, item);
		}
	}

	public int Count {
		get { return this.items.Count; }
	}

	public void Add(float weight, T item) {
		this.weights.Add(weight);
		this.items.Add(item);
	}

	/// <summary>
	/// Removes every entry holding the item.
	/// </summary>
	public bool Remove(T item) {
		bool removed = false;
		var comparer = EqualityComparer<T>.Default;
		for (int i = this.items.Count - 1; i >= 0; i--) {
			if (comparer.Equals(this.items[i], item)) {
				this.items.RemoveAt(i);
				this.weights.RemoveAt(i);
				removed = true;
			}
		}
		return removed;
	}

	/// <summary>
	/// default(T) when the lottery is empty.
	/// </summary>
	public T PickRandomItem() {
		if (this.items.Count == 0) {
			return default(T);
		}
		float total = 0f;
		for (int i = 0; i < this.weights.Count; i++) {
			total += UnityEngine.Mathf.Max(this.weights[i], 0f);
		}
		float pick = UnityEngine.Random.Range(0f, total);
		float sum = 0f;
		int picked = 0;
		for (int i = 0; i < this.items.Count; i++) {
			if (this.weights[i] <= 0f) {
				continue;
			}
			sum += this.weights[i];
			picked = i;
			// The range includes total itself, which falls to the last weighted item.
			if (pick < sum) {
				break;
			}
		}
		return this.items[picked];
	}
}
