using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// Base of the scene's managers. Get finds the one live manager of a type and initialises it
	/// once, before it is first handed out.
	/// </summary>
	public abstract class Manager : MonoBehaviour
	{
		private static Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

		private bool initialized = false;

		public virtual void Init()
		{
		}

		public static T Get<T>() where T : Manager
		{
			Manager manager;
			if (!managers.TryGetValue(typeof(T), out manager) || manager == null)
			{
				manager = FindObjectOfType<T>();
				if (manager == null)
				{
					throw new UndefinedManagerException(typeof(T));
				}
				managers[typeof(T)] = manager;
			}

			if (!manager.initialized)
			{
				manager.initialized = true;
				manager.Init();
			}
			return (T)manager;
		}
	}

	public class UndefinedManagerException : Exception
	{
		public UndefinedManagerException(Type type) : base("No live manager of type " + type.Name)
		{
		}
	}
}
