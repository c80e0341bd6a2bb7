/*
 * Keeps instances per prefab. addNewPool records a parent for the prefab and pre-creates inactive
 * copies. getObject hands out the first inactive copy or instantiates one more. Callers give an
 * object back just by deactivating it. Both dictionaries use the prefab asset as key. The parent
 * map is read only when a copy is made, so changing it never moves copies that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject pool keyed by prefab. An inactive pooled object is free; when a prefab has no free
/// object, getObject makes one more.
/// </summary>
public class MibeniaObjectPool2
{
	Transform m_DefaultParent;
	/// <summary>
	/// Holds every copy ever made for a prefab, active or not; entries leave only when destroyed
	/// (pruned in getObject) or on clear.
	/// </summary>
	Dictionary<GameObject, List<GameObject>> m_DicPool = new Dictionary<GameObject, List<GameObject>>();
	Dictionary<GameObject, Transform> m_DicParent = new Dictionary<GameObject, Transform>();

	public MibeniaObjectPool2(Transform _defaultParent)
	{
		m_DefaultParent = _defaultParent;
	}

	/// <summary>
	/// Forgets the lists and parents but neither destroys nor deactivates the instantiated objects;
	/// later getObject calls make fresh copies.
	/// </summary>
	public void clear()
	{
		m_DicPool.Clear();
		m_DicParent.Clear();
	}

	public void addNewPool(GameObject _prefab, Transform _parent, int _count)
	{
		// A null parent falls back to the default parent. Calling again for the same prefab
		// replaces its parent and adds _count more copies rather than topping up to _count.
		m_DicParent[_prefab] = _parent != null ? _parent : m_DefaultParent;
		for (int i = 0; i < _count; i++)
			makeObject(_prefab);
	}

	GameObject makeObject(GameObject _prefab)
	{
		List<GameObject> _list;
		if (!m_DicPool.TryGetValue(_prefab, out _list))
		{
			_list = new List<GameObject>();
			m_DicPool.Add(_prefab, _list);
		}
		Transform _parent;
		// A prefab never passed to addNewPool is parented to the default parent.
		if (!m_DicParent.TryGetValue(_prefab, out _parent))
			_parent = m_DefaultParent;

		GameObject _obj = Object.Instantiate(_prefab, _parent);
		_obj.SetActive(false);
		_list.Add(_obj);
		return _obj;
	}

	public GameObject getObject(GameObject _prefab, Vector3 _pos, bool _isActive = false)
	{
		// Uses the prefab asset's own rotation, not the rotation the reused copy last had.
		return getObject(_prefab, _pos, _prefab.transform.rotation, _isActive);
	}

	public GameObject getObject(GameObject _prefab, Vector3 _pos, Quaternion _rot, bool _isActive)
	{
		GameObject _obj = null;
		List<GameObject> _list;
		if (m_DicPool.TryGetValue(_prefab, out _list))
		{
			// Unity's == reports destroyed objects as null, so this drops copies destroyed
			// elsewhere before Find reads activeSelf on them.
			_list.RemoveAll(o => o == null);
			_obj = _list.Find(o => !o.activeSelf);
		}
		if (_obj == null)
			_obj = makeObject(_prefab);

		_obj.transform.position = _pos;
		_obj.transform.rotation = _rot;
		// With _isActive false the object stays inactive, so until the caller activates it,
		// another getObject call can return the same object.
		if (_isActive)
			_obj.SetActive(true);
		return _obj;
	}

	public void deactiveObject(GameObject _obj)
	{
		_obj.SetActive(false);
	}

	public int activeObjectCount(GameObject _prefab)
	{
		List<GameObject> _list;
		if (!m_DicPool.TryGetValue(_prefab, out _list))
			return 0;
		// Gives zero for a prefab that has no list.
		return _list.FindAll(o => o != null && o.activeSelf).Count;
	}

	public void deactiveAllObjectInQuene()
	{
		foreach (List<GameObject> _list in m_DicPool.Values)
		{
			foreach (GameObject _obj in _list)
			{
				if (_obj != null)
					_obj.SetActive(false);
			}
		}
	}
}
