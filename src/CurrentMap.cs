/*
 * Holds a map's alive-enemy count and near-end flag, with no behavior of its own.
 */
using UnityEngine;

public class CurrentMap : MonoBehaviour
{
    public int EnemysAlive;
    public bool CloseToEnd;
}
