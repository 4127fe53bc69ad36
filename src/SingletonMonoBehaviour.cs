/*
 * Base class that keeps the first instance of T in a static field, persistent across scene loads,
 * and exposes it through Instance and Exists. Instance is null until one such object's Awake has
 * run and is cleared when that object is destroyed.
 */
using System;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>{
	private static T uniqueInstance;
	public static T Instance{
		
		get{
			return uniqueInstance;  
		}
	}
	protected virtual void Awake()
	{
		// Only the first instance is made persistent; a rejected duplicate goes with its scene.
		if(uniqueInstance == null){  
			DontDestroyOnLoad (this);
			uniqueInstance = (T) this;  
			Exists = true;  
		} 
		else if (uniqueInstance != this) 
		{  
			// The duplicate is not destroyed here, and Instance keeps the first object.
			throw new System.InvalidOperationException("Cannot have two instances of a SingletonMonoBehaviour : "+typeof (T)+"."); 
		}  
	}
	protected virtual void OnDestroy()
	{
		if(uniqueInstance == this){  
			Exists = false;  
			uniqueInstance = null;  
		}  
	}
	/// <summary>
	/// Returns the existing component of type S on this GameObject or adds one, so repeated calls
	/// return the same component.
	/// </summary>
	protected S AddComponent<S>() where S : UnityEngine.Component 
	{  
		S script = GetComponent<S>();  
		
		if(script == null) 
		{  
			script = this.gameObject.AddComponent<S>();  
		}  
		
		return script;  
	}
	
	public static bool Exists{  
		get; private set;  
	}  
}
