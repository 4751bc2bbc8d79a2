/*
 * Concrete runtime set of Thing components, creatable as an asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class ThingRuntimeSet : RuntimeSet<Thing>
{

}
