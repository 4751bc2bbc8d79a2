/*
 * Shows how many Things a ThingRuntimeSet holds, rewriting the Text only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThingMonitor : MonoBehaviour 
{
    public ThingRuntimeSet Set;
    public Text Text;

    /// <summary>
    /// Starts at -1, which no count can equal, so the first Update refreshes.
    /// </summary>
    int previousCount = -1;

    private void OnEnable()
    {
        UpdateText();
    }

    private void Update()
    {
        if (previousCount != Set.Items.Count)
        {
            UpdateText();
            previousCount = Set.Items.Count;
        }
    }

    public void UpdateText()
    {   
        Text.text = "There are " + Set.Items.Count + " things.";
    }
}
