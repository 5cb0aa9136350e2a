/*
 * On Start, creates a fresh Director, lets the subclass register managers into it, and then
 * signals that boot is complete. Director.Get reads the static instance set by Create, so
 * registration must happen after Create.
 */
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public abstract class BootBase : MonoBehaviour
{
    void Start()
    {
        var director = Director.Create();

        RegisterManagers(director);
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
		instance = new Director();
		return instance;
	}

	public T Register<T>(T manager, System.Type t = null)
	{ 
		// Keys the manager by t if given, else by its runtime type. Registering a second manager
		// under the same key makes Dictionary.Add throw.
		managers.Add(t == null ? manager.GetType() : t, manager);
		return manager;
	} 
		
	public static T Get<T>()
	{
		// Throws if Create was never called, or if nothing was registered under exactly T.
		return (T)instance.managers[typeof(T)];
	}
}
