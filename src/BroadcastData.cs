/*
 * Plain data holder pairing a file name with a wait time and an integer type.
 */
using UnityEngine;

public class BroadcastData
{
    public string fileName;
    public float waitTime;
    public int type;
    public BroadcastData()
    {
    }
}
