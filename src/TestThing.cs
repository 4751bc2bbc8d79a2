/*
 * Thing subclass that adds a single public integer field.
 */
using UnityEngine; 

[CreateAssetMenu]
public class TestThing : Thing
{
    public int a;
}
