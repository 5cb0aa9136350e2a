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
				T component = Instantiate(Resources.Load<T>(typeof(T).Name), transform);
				instance = component.gameObject;
				if (component is MonoBehaviour)
					Synetro.UIViewManager.AddHandlerButtons((MonoBehaviour)(Component)component);
				instance.SetLayerRecursively(gameObject.layer);
			}
			return instance.GetComponent<T>();
		}
	}
}
