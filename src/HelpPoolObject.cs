using System;
using UnityEngine;

/// <summary>
/// Tells PoolingSystem when its object is hidden, so that it goes back to the inactive list.
/// </summary>
public class HelpPoolObject : MonoBehaviour
{
    public PoolID Type;
    public event Action<HelpPoolObject> InActive;

    void OnDisable()
    {
        if (InActive != null)
        {
            InActive(this);
        }
    }
}
