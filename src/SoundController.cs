/*
 * Plays the spinner sound while SpinnerControl reports a positive angular velocity and stops it
 * otherwise.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    [Header("Audio Sources")]
    public AudioSource FidgetSound;


    private bool fidgetSoundPlaying;

    // Use this for initialization
    void Start()
    {
        fidgetSoundPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (SpinnerControl.angularVelocity > 0)
        {

            float angleV = SpinnerControl.angularVelocity;
            // For example, 250 gives a pitch of 0.5 and 500 gives normal pitch.
            FidgetSound.pitch = angleV / 500; //除以500是真机获取的角速度的经验值。
            if (!fidgetSoundPlaying)
            {
                // The flag makes Play run once per spin, so the clip is not restarted every frame.
                FidgetSound.Play();
                fidgetSoundPlaying = true;
                
            }
        }
        else//当角速度等于零的时候，停止旋转音效
        {
            // Stop is called on every idle frame, not just once.
            fidgetSoundPlaying = false;
            FidgetSound.Stop();
        }
       
    }

  
}
