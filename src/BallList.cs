/*
 * Shared lists of balls in flight and of inactive balls kept for reuse.
 */
using System.Collections.Generic;
using UnityEngine;


public class BallList : Singleton<BallList>
{
    public List<Ball> activeBalls = new List<Ball>();
    public List<Ball> pool = new List<Ball>();

    void Start ()
    {
		
	}
	
}
