using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A place in a view where a prefab is put when first asked for: the prefab of the asked-for
	/// component's class, instantiated under this object on this object's layer.
	/// </summary>
	public class UIInstantiator : MonoBehaviour {

		GameObject instance;

		public T GetInstance<T>() where T : Component {
			if (instance == null) {
				instance = Instantiate(Resources.Load<T>(typeof(T).Name), transform).gameObject;
				instance.SetLayerRecursively(gameObject.layer);
			}
			return instance.GetComponent<T>();
		}
	}
}
