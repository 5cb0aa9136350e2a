/*
 * Static holder for one shared T, created by CreateInstance and read through Instance.
 */
namespace PuzzleGame {

	public abstract class Singleton<T> where T : new(){
		public static T Instance { get; private set; }

		protected Singleton() {
		}

		public static void CreateInstance() {
			Instance = default(T) != null ? default(T) : new T();
		}
	}
}
