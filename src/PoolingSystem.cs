/*
 * Keeps one pool of reusable prefab instances per PoolID. Awake turns the inspector list into a
 * dictionary and pre-creates inactive copies parented under this object. Each copy gets a
 * HelpPoolObject that is tagged with its ID and whose InActive event is wired to InActiveObject.
 * CreateNewObjectInPool takes the first inactive instance, or instantiates a fresh one when none
 * is usable, and moves it to the active list. InActiveObject moves an instance back.
 * GetListActiveObject exposes what is currently handed out.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PoolingSystem : Singleton<PoolingSystem>
{
    /// <summary>
    /// Filled once in Awake. Indexing it with an ID that was never added throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<PoolID, PoolObject> _mainPool;
    /// <summary>
    /// Inspector list with one entry per ID. A repeated ID makes Dictionary.Add throw
    /// ArgumentException in PrepareListPoolObject.
    /// </summary>
    public List<PoolObject> _poolObjects;
    HelpPoolObject helper;
    private void Awake()
    {
        _mainPool = new Dictionary<PoolID, PoolObject>();
        // With an empty list the dictionary stays empty, so every later lookup throws.
        if (_poolObjects.Count == 0)
        {
            Debug.Log("No Pool Object");
        }
        else
        {
            PrepareListPoolObject();
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    #region Initialize Pool Object
    void PrepareListPoolObject()
    {
        for (int i = 0; i < _poolObjects.Count; i++)
        {
            // The PoolObject instance itself is stored, so its lists are the ones changed by every
            // later call.
            _mainPool.Add(_poolObjects[i].ID, PopulatePoolObject(_poolObjects[i]));
        }
    }

    PoolObject PopulatePoolObject(PoolObject poolObject)
    {
        // A null return is still added under its key; the null checks in GetListActiveObject and
        // CreateNewObjectInPool handle that entry.
        if (poolObject.ID == PoolID.None)
        {
            Debug.Log("No ID");
            return null;
        }
        else if (poolObject._prefabGameObject == null)
        {
            Debug.Log("No reference Prefab");
            return null;
        }
        poolObject._inActiveList = new List<GameObject>();
        poolObject._activeList = new List<GameObject>();
        // For example, a _startValue of 10 gives ten inactive copies ready before the first
        // request.
        for (int i = 0; i < poolObject._startValue; i++)
        {
            var go = Instantiate(poolObject._prefabGameObject, poolObject._prefabGameObject.transform.position, Quaternion.identity);
            go.transform.SetParent(transform);
            go.SetActive(false);
            AddHelperPool(go);
            // The Type tag is how InActiveObject finds which pool an instance belongs to.
            go.GetComponent<HelpPoolObject>().Type = poolObject.ID;
            poolObject._inActiveList.Add(go);
        }
        return poolObject;
    }

    void AddHelperPool(GameObject go)
    {
        go.AddComponent<HelpPoolObject>();
        helper = go.GetComponent<HelpPoolObject>();
        // When the helper raises InActive, this instance is moved back to its pool's inactive
        // list.
        helper.InActive += InActiveObject;
    }
    #endregion

    #region Get Pool Object
    /// <summary>
    /// Returns the pool's own list rather than a copy, so the caller sees later activations and
    /// deactivations.
    /// </summary>
    public List<GameObject> GetListActiveObject(PoolID ID)
    {
        PoolObject tmp = _mainPool[ID];
        if (tmp == null)
        {
            Debug.Log("No pool object was created");
            return null;
        }
        return tmp._activeList;
    }

    public List<PoolID> GetListType()
    {
        // Snapshot of the registered IDs; it does not follow later changes.
        List<PoolID> keys = Enumerable.ToList(_mainPool.Keys);
        Debug.Log("sad : "+ keys.Count);
        return keys;
    }
    #endregion

    #region InActiveObject
    public void InActiveObject(HelpPoolObject helper)
    {
        PoolObject tmp = _mainPool[helper.Type];
        // Only moves the entry between lists and leaves the GameObject's active state as it is.
        for (int i = 0; i < tmp._activeList.Count; i++)
        {
            if (helper.gameObject == tmp._activeList[i])
            {
                tmp._inActiveList.Add(helper.gameObject);
                tmp._activeList.RemoveAt(i);
            }

        }
    }

    public void InActiveObject(GameObject go)
    {
        var tmpHelper = go.GetComponent<HelpPoolObject>();
        PoolObject tmp = _mainPool[tmpHelper.Type];
        for (int i = 0; i < tmp._activeList.Count; i++)
        {
            if (go == tmp._activeList[i])
            {
                tmp._inActiveList.Add(go);
                tmp._activeList.RemoveAt(i);
            }

        }
    }
    #endregion
    public GameObject CreateNewObjectInPool(PoolID type)
    {
        PoolObject tmp = _mainPool[type];
        if (tmp == null)
        {
            Debug.Log("No pool object was created");
            return null;
        }
        // Reuse is skipped when no inactive instance remains or when the first one has been
        // destroyed, which Unity's bool conversion reports as false.
        if (tmp._inActiveList.Count == 0 || !tmp._inActiveList[0])
        {
            var go = Instantiate(tmp._prefabGameObject, tmp._prefabGameObject.transform.position, Quaternion.identity);
            go.transform.SetParent(transform);
            AddHelperPool(go);
            go.GetComponent<HelpPoolObject>().Type = type;
            // A new instance goes straight to the active list, so the pool grows past _startValue
            // under demand.
            tmp._activeList.Add(go);
            return go;
        }
        else
        {
            var tmpGameObj = tmp._inActiveList[0];
            tmpGameObj.SetActive(true);
            // A reused instance is reset to the prefab's position, the same place new instances
            // start.
            tmpGameObj.transform.position = tmp._prefabGameObject.transform.position;
            tmp._activeList.Add(tmpGameObj);
            tmp._inActiveList.RemoveAt(0);
            return tmpGameObj;
        }
    }
}
