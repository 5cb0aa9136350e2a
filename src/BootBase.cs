using System.Collections.Generic;
using Fibers;
using UnityEngine;

public abstract class BootBase : MonoBehaviour
{
    void Start()
    {
        var m_Manager = Director.Create();

        // Managers are registered before BootCompleted, so the boot flow can rely on them.
        RegisterManagers(m_Manager);
        BootCompleted();
    }
	 
	 protected abstract void RegisterManagers(Director director);
	 protected abstract void BootCompleted();
}

public class Director
{
	static Director instance;
	readonly Dictionary<System.Type, object> managers = new Dictionary<System.Type, object>();

	public static Director Create()
	{
		// Replaces any earlier Director; Get always reads the latest one.
		instance = new Director();
		return instance;
	}

	public T Register<T>(T si, System.Type t = null)
	{ 
		// The key defaults to the runtime type, so pass t to fetch by base or interface type. A
		// duplicate key throws.
		managers.Add(t == null ? si.GetType() : t, si);
		return si;
	} 
		
	public static T Get<T>()
	{
		// Throws if T was never registered under exactly that key.
		return (T)instance.managers[typeof(T)];
	}
}
