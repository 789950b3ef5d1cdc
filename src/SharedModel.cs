/*
 * Plain data holder with a single audio mute flag.
 */
using UnityEngine;
using Assets.Scripts;

public class SharedModel
{
    public bool AudioMute;   
}
