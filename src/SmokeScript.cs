/*
 * Starts or stops the attached particles when ControlScript.move changes. flag remembers the last
 * state, so Play and Stop run only on a change, not every frame.
 */
using UnityEngine;

public class SmokeScript : MonoBehaviour 
{
    private ParticleSystem particles;
    private bool flag = false;

    void Awake()
    {
        particles = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (ControlScript.move == true && flag == false)
        {
            particles.Play();
            flag = true;
        }
        else if (ControlScript.move == false && flag == true)
        {
            particles.Stop();
            flag = false;
        }
    }

}
