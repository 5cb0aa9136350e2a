/*
 * Turns a click into a direct call: OnClick builds a UIEvent from the button and its payload, and
 * FindHandler looks up the named method on each receiver component's type.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// When clicked, calls the method named methodName (public or not) that takes a UIEvent on the
	/// components of receiver.
	/// </summary>
	public class UIButton : MonoBehaviour {

		public GameObject receiver;
		public string methodName;
		public object payload;

		void OnClick() {
			if (receiver == null || string.IsNullOrEmpty(methodName))
				return;
			UIEvent e = new UIEvent();
			e.sender = gameObject;
			e.payload = payload;
			// Every component with a matching method is called, so one click can reach several
			// handlers.
			foreach (MonoBehaviour target in receiver.GetComponents<MonoBehaviour>()) {
				MethodInfo handler = FindHandler(target.GetType());
				if (handler != null)
					((Action<UIEvent>)Delegate.CreateDelegate(typeof(Action<UIEvent>), target, handler))(e);
			}
		}

		MethodInfo FindHandler(Type type) {
			// DeclaredOnly means each class is checked on its own, from the most derived up to
			// MonoBehaviour; the first match wins.
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(UIEvent) }, null);
				if (method != null)
					return method;
			}
			return null;
		}
	}
}
