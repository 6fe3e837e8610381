/*
 * Plays sounds by name: the last AudioControl to wake becomes Instance, and OpenSound plays each
 * clip whose name matches.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    public AudioSource _source;
    public AudioClip[] _clips;

    void Awake()
    {
        Instance = this;
    }

    public void OpenSound(string name)
    {
        foreach (var clip in _clips)
        {
            if (clip.name == name) _source.PlayOneShot(clip);
        }
    }
}
