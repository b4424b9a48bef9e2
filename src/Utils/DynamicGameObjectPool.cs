using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// A pool of copies of one prefab under a parent. Free objects are the inactive ones: the user
	/// deactivates an object to give it back.
	/// </summary>
	public class DynamicGameObjectPool
	{
		GameObject _prefab;
		Transform _parent;
		int _growBy;
		List<GameObject> _objects = new List<GameObject>();

		public DynamicGameObjectPool(GameObject prefab, int initialSize, int growBy, Transform parent)
		{
			_prefab = prefab;
			_parent = parent;
			_growBy = growBy < 1 ? 1 : growBy;
			Grow(initialSize);
		}

		/// <summary>
		/// Returns an inactive object, activated. When all are in use the pool first grows by growBy.
		/// </summary>
		public GameObject AcquireObject()
		{
			GameObject free = null;
			// Objects destroyed from outside (e.g. with their parent) are dropped from the pool.
			_objects.RemoveAll(o => o == null);
			foreach (GameObject o in _objects)
			{
				if (!o.activeSelf)
				{
					free = o;
					break;
				}
			}
			if (free == null)
			{
				free = Grow(_growBy);
			}
			free.SetActive(true);
			return free;
		}

		/// <summary>
		/// Adds count inactive copies and returns the first of them.
		/// </summary>
		GameObject Grow(int count)
		{
			GameObject first = null;
			for (int i = 0; i < count; i++)
			{
				GameObject go = Object.Instantiate(_prefab, _parent);
				go.SetActive(false);
				_objects.Add(go);
				if (first == null)
					first = go;
			}
			return first;
		}
	}
}
