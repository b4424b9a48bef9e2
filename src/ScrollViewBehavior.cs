using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal carousel of itemCount entries that subclasses build on demand (ObjectAtIndex). The
/// current entry sits at the centre with its neighbours one itemSpacing to each side; the other
/// entries are hidden. Selecting an entry (CurrentItem, GoToItem, Next, Previous) reports it to the
/// listener at once; with animation the entries then slide into place.
/// </summary>
public abstract class ScrollViewBehavior : MonoBehaviour
{
	public interface Listener
	{
		void ItemSelected(GameObject item, ScrollViewBehavior sender);
	}

	/// <summary>Slide speed in entries per second.</summary>
	const float ScrollSpeed = 6f;

	/// <summary>Label under the carousel naming the current entry; the listener fills it.</summary>
	public Text currentItemName;
	/// <summary>Distance between neighbouring entries, in local units.</summary>
	public float itemSpacing = 300f;
	/// <summary>When false the player cannot change the entry (Next/Previous do nothing).</summary>
	public bool touchEnabled = true;
	public bool inputControlEnabled = true;
	public bool allowTouchFromAnywhere;

	protected int itemCount;
	protected Listener listener;

	int _current;
	float _position;
	readonly Dictionary<int, GameObject> _shown = new Dictionary<int, GameObject>();

	public int ItemCount
	{
		get { return itemCount; }
	}

	/// <summary>The selected entry; setting it snaps there and reports it to the listener.</summary>
	public int CurrentItem
	{
		get { return _current; }
		set { GoToItem(value, false); }
	}

	/// <summary>Sets itemCount and the listener, and selects the first entry.</summary>
	public abstract void CreateList();

	/// <summary>The entry at index; with loadIfNotInCache it is created when missing.</summary>
	public abstract GameObject ObjectAtIndex(int index, bool loadIfNotInCache);

	/// <summary>Told when an entry leaves the visible range.</summary>
	public abstract void ObjectHidden(GameObject item);

	/// <summary>Selects an entry (clamped to the list) and reports it; animate slides to it.</summary>
	public void GoToItem(int index, bool animate)
	{
		if (index >= itemCount)
		{
			index = itemCount - 1;
		}
		if (index < 0)
		{
			index = 0;
		}
		_current = index;
		if (!animate)
		{
			_position = index;
		}
		if (listener != null && itemCount > 0)
		{
			listener.ItemSelected(ObjectAtIndex(_current, true), this);
		}
		if (gameObject.activeInHierarchy)
		{
			Layout();
		}
	}

	/// <summary>Right arrow: the next entry, wrapping round to the first.</summary>
	public void Next()
	{
		if (!touchEnabled || itemCount == 0)
		{
			return;
		}
		GoToItem((_current + 1) % itemCount, true);
	}

	/// <summary>Left arrow: the previous entry, wrapping round to the last.</summary>
	public void Previous()
	{
		if (!touchEnabled || itemCount == 0)
		{
			return;
		}
		GoToItem((_current + itemCount - 1) % itemCount, true);
	}

	/// <summary>Stops any slide under way: the entries jump to their places.</summary>
	public void CancelAllTouches()
	{
		_position = _current;
		if (gameObject.activeInHierarchy)
		{
			Layout();
		}
	}

	/// <summary>
	/// Destroys the entries under the carousel (children with a ScrollViewItem), so the subclass can
	/// rebuild its list.
	/// </summary>
	public void Refresh()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child.GetComponent<ScrollViewItem>() != null)
			{
				Destroy(child);
			}
		}
		_shown.Clear();
		_current = 0;
		_position = 0f;
	}

	/// <summary>To be called after itemCount changes: keeps the selection inside the list.</summary>
	protected void ItemCountChanged()
	{
		if (_current >= itemCount)
		{
			_current = itemCount > 0 ? itemCount - 1 : 0;
		}
		if (_position > _current)
		{
			_position = _current;
		}
		List<int> gone = new List<int>();
		foreach (int index in _shown.Keys)
		{
			if (index >= itemCount)
			{
				gone.Add(index);
			}
		}
		foreach (int index in gone)
		{
			HideEntry(index);
		}
	}

	/// <summary>Runs every frame: slides toward the current entry and places the visible ones.</summary>
	public virtual void ScrollUpdate()
	{
		float step = ScrollSpeed * Time.deltaTime;
		float distance = _current - _position;
		if (System.Math.Abs(distance) <= step)
		{
			_position = _current;
		}
		else
		{
			_position += distance > 0 ? step : -step;
		}
		Layout();
	}

	void Update()
	{
		ScrollUpdate();
	}

	/// <summary>Shows the entries around the current one at their places and hides the rest.</summary>
	void Layout()
	{
		int first = (int)System.Math.Floor(_position) - 1;
		int last = (int)System.Math.Ceiling(_position) + 1;

		List<int> gone = new List<int>();
		foreach (KeyValuePair<int, GameObject> pair in _shown)
		{
			if (pair.Key < first || pair.Key > last || pair.Key >= itemCount || pair.Value == null)
			{
				gone.Add(pair.Key);
			}
		}
		foreach (int index in gone)
		{
			HideEntry(index);
		}

		for (int i = first; i <= last; i++)
		{
			if (i < 0 || i >= itemCount)
			{
				continue;
			}
			GameObject obj = ObjectAtIndex(i, true);
			if (obj == null)
			{
				continue;
			}
			if (obj.transform.parent != transform)
			{
				obj.transform.SetParent(transform, false);
			}
			obj.transform.localPosition = new Vector3((i - _position) * itemSpacing, 0f, 0f);
			if (!obj.activeSelf)
			{
				obj.SetActive(true);
			}
			_shown[i] = obj;
		}
	}

	void HideEntry(int index)
	{
		GameObject obj = _shown[index];
		_shown.Remove(index);
		if (obj == null)
		{
			return;
		}
		obj.SetActive(false);
		ObjectHidden(obj);
	}
}
