/*
 * Plays the attached clips back to back in random order, starting a new one whenever the
 * AudioSource falls silent.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour  
{
    public AudioClip[] clip;
    private AudioSource sound;
    private int clip_count;

    void OnEnable() 
    {
        sound = GetComponent<AudioSource>();
        clip_count = Random.Range(0, clip.Length);
    }

    void Update()
    {
        if (sound.isPlaying == false)
        {
            int random;
            // Redraws until the pick differs from the last clip; with one clip the condition fails
            // at once, so the loop can't spin.
            do {
                random = Random.Range(0, clip.Length);
            } while (random == clip_count && clip.Length > 1);
            clip_count = random;

            sound.clip = clip[clip_count];
            sound.Play();
        }
    }
}
