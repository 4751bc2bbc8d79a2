/*
 * Deactivates Things registered in a ThingRuntimeSet, all at once or one chosen at random.
 */
using UnityEngine;

public class ThingDisabler : MonoBehaviour 
{
    public ThingRuntimeSet Set;

    public void DisableAll()
    {
        // Iterates backwards because each deactivation removes that Thing from Items through
        // Thing.OnDisable.
        for (int i = Set.Items.Count - 1; i >= 0; i--)
        {
            Set.Items[i].gameObject.SetActive(false);
        }
    }

    public void DisableRandom()
    {
        if (Set.Items.Count == 0)
        {
            return;
        }
        int rand = Random.Range(0, Set.Items.Count);
        Set.Items[rand].gameObject.SetActive(false);
    }
}
