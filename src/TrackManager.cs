/*
 * Holds scene references to a track's speed trap, checkpoint, path, spawn point and play-area UI
 * objects.
 */
using RGSK;
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public GameObject SpeedTrapObj;
    public GameObject CheckPointObj;
    public GameObject PathContainer;
    public GameObject SpawnPointObj;
    public GameObject PlayAreaUIObj;

    private void Awake()
    {
    }
}
