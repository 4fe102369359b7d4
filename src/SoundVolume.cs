/*
 * Holds a mute flag and default BGM, voice and SE volumes; NonSerialized keeps all four out of
 * serialized data.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume
{
    [System.NonSerialized]
    public bool Mute;

    [System.NonSerialized]
    public float BGM = 0.8f;

    [System.NonSerialized]
    public float Voice = 1.0f;

    [System.NonSerialized]
    public float SE = 0.7f;

    public void Init()
    {
    }
}
