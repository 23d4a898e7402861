/*
 * Stores a direction index for a blocked environment object; -1 means unset.
 */
using System;
using UnityEngine;

[Serializable]
public class BlockedEnv : MonoBehaviour
{
    [HideInInspector]
    public int objectDir;

    public BlockedEnv() => objectDir = -1;
}
