/*
 * Indexes the assigned clips by name at Start, so ReadAudio can find a clip by name or return null
 * when the name is unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioClipArr : MonoBehaviour
{
    public AudioClip[] ResAudio;
    private Dictionary<string, int> Key2Index = new Dictionary<string, int>();

    void Start()
    {
        int size = ResAudio.Length;
        for (int i = 0; i < size; ++i)
        {
            // Two clips sharing a name make Add throw.
            Key2Index.Add(ResAudio[i].name, i);
        }

    }

    public AudioClip ReadAudio(string name)
    {
        if (Key2Index.ContainsKey(name))
        {
            return ResAudio[Key2Index[name]];
        }

        return null;
    }
	
}
