using System.Collections.Generic;
using UnityEngine;

public enum PoolID { None, Block, ExtraBall }

[System.Serializable]
public class PoolObject
{
    public PoolID ID;
    public GameObject _prefabGameObject;
    public int _startValue;
    public List<GameObject> _inActiveList;
    public List<GameObject> _activeList;
}
