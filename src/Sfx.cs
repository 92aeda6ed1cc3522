/*
 * Serializable sound-effect settings edited in the Inspector: a clip, a VolumeType, and both a
 * constant and a curve volume.
 */
using UnityEngine;

[System.Serializable]
public class Sfx
{
    public AudioClip audioClip;
    public VolumeType volumeType;  

    public float volumeConstant;
    public AnimationCurve volumeCurve;
}
