using UnityEngine;

/**
 * This is the Runtime version of Monobehaviour.
 * This can be added as a component in any GameObject
 * just like Monobehaviour.
 */
public class Thing : MonoBehaviour
{
    //This is the RuntimeSet to which this object is to be added
    public ThingRuntimeSet RuntimeSet;
    
    /// <summary>
    /// The set holds only enabled instances. RuntimeSet must be assigned before enabling, or this
    /// throws.
    /// </summary>
    private void OnEnable()
    {
        // Add this instance to the corresponding RuntimeSet
        this.RuntimeSet.Add(this);
    }

    private void OnDisable()
    {
        //Remove this instance from the corresponding RuntimeSet
        this.RuntimeSet.Remove(this);
    }
}
