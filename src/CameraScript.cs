/*
 * Makes the camera follow a target smoothly at an offset, difference, given in the target's local
 * space. Three modes change that offset or target. Trailer switches between two x offsets. Crane
 * retargets to the object tagged crane_tag, swaps the on-screen button sets, and passes crane
 * movement input on with a looping sound per axis. Fixed toggles the crane's fix state. On each
 * Manager.SceneUpdate, the offset and button availability are reapplied and crane mode and the fix
 * state are cleared. The subscription is made in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour
{
    private CraneScript crane_control;
    public AudioSource sound_1, sound_2, sound_3;
    public Sprite crane_on, crane_off, fix_on, fix_off;
    public GameObject crane_target, trailer_target, crane_buttons, transport_buttons, fix_button;
    public Transform _target;
    public float start_position, position_trailer;
    private bool crane_bool, fixed_bool, trailer_bool;
    private Transform target, camera_transform;
    private Vector3 scale, difference, velocity = Vector3.zero;

    private void Awake()
    {
        camera_transform = transform;

        int scene_count = Manager.scene_number;
        // The crane button is offered only in scenes below 20 other than 4 and 10. The same test
        // is repeated in SceneUpdate.
        if (scene_count < 20 && scene_count != 4 && scene_count != 10)
        {
            fix_button.GetComponent<Image>().sprite = fix_off;
            crane_target.SetActive(true);
        }
        else
        {
            crane_target.SetActive(false);
        }

        target = _target;
        if (Manager.trailer_number == -1)
        {
            // This shifts the stored start_position itself, so every later reset to it also uses
            // the shifted value; for example, 3 becomes 4.
            start_position += 1;
        }
        difference = new Vector3(start_position, 0, -10);
        camera_transform.localPosition = difference;

        Manager.SceneUpdate += SceneUpdate;
    }

    private void SceneUpdate(int scene_count)
    {
        if (trailer_bool)
        {
            difference = new Vector3(position_trailer, 0, -10);
        }
        else
        {
            difference = new Vector3(start_position, 0, -10);
        }
        camera_transform.localPosition = difference;

        if (scene_count < 20 && scene_count != 4 && scene_count != 10)
        {
            crane_target.SetActive(true);
        }
        else
        {
            crane_target.SetActive(false);
        }

        // Calling Crane while in crane mode switches it off. A scene change therefore always
        // returns the camera to the transport.
        if (crane_bool)
        {
            Crane();
        }

        if (fixed_bool)
        {
            // Only the button state and sprite are reset here; crane_control.Fixed is not called.
            fixed_bool = false;
            fix_button.GetComponent<Image>().sprite = fix_off;
        }
    }

    private void Update()
    {
        // TransformPoint means the offset moves with the target's rotation and scale. The 0.2 s
        // smooth time makes the camera lag and catch up rather than snap.
        camera_transform.position = Vector3.SmoothDamp(camera_transform.position, target.TransformPoint(difference), ref velocity, 0.2f);
    }

    public void Trailer()
    {
        if (!trailer_bool)
        {
            trailer_bool = true;
            difference = new Vector3(position_trailer, 0, -10);
        }
        else
        {
            trailer_bool = false;
            difference = new Vector3(start_position, 0, -10);
        }
        // Mirroring the trailer button's x scale flips its icon to show which way the view is set.
        scale = trailer_target.transform.localScale;
        scale.x *= -1;
        trailer_target.transform.localScale = scale;
    }

    public void Crane()
    {
        if (!crane_bool)
        {
            crane_bool = true;
            // The crane is looked up by tag every time crane mode starts. crane_control is cached
            // only the first time.
            target = GameObject.FindGameObjectWithTag("crane_tag").transform;
            if (crane_control == null)
            {
                crane_control = target.GetComponent<CraneScript>();//получить ссылку на кран
            }
            crane_target.GetComponent<Image>().sprite = crane_on;
            difference = new Vector3(0, -1, -10);
            crane_buttons.SetActive(true);
            transport_buttons.SetActive(false);
            _target.GetComponent<ControlScript>().CraneToggle(crane_bool);
        }
        else
        {
            crane_bool = false;

            // All three axis sounds and crane motions are stopped, so that a held button cannot
            // leave the crane running after leaving crane mode.
            sound_1.Stop();
            sound_2.Stop();
            sound_3.Stop();

            target = _target;
            crane_target.GetComponent<Image>().sprite = crane_off;
            if (trailer_bool)
            {
                difference = new Vector3(position_trailer, 0, -10);
            }
            else
            {
                difference = new Vector3(start_position, 0, -10);
            }

            transport_buttons.SetActive(true);
            crane_buttons.SetActive(false);

            if (crane_control != null)
            {
                crane_control.MoveFix(0);
                crane_control.MoveHorizontal(0);
                crane_control.MoveVertical(0);
            }
            _target.GetComponent<ControlScript>().CraneToggle(crane_bool);
        }
    }

    /// <summary>
    /// crane_control is assigned only inside Crane, so this handler and the next three depend on
    /// crane mode having been entered at least once. A value of 0 means the button was released and
    /// stops that axis's sound.
    /// </summary>
    public void MoveHorizontal(int move_h)
    {
        crane_control.MoveHorizontal(move_h);
        if(move_h != 0)
        {
            sound_1.Play();
        }
        else
        {
            sound_1.Stop();
        }
    }

    public void MoveVertical(int move_v)
    {
        crane_control.MoveVertical(move_v);
        if (move_v != 0)
        {
            sound_2.Play();
        }
        else
        {
            sound_2.Stop();
        }
    }

    public void MoveFix(int move_fix)
    {
        crane_control.MoveFix(move_fix);
        if (move_fix != 0)
        {
            sound_3.Play();
        }
        else
        {
            sound_3.Stop();
        }
    }

    public void Fixed()
    {
        if (!fixed_bool)
        {
            fixed_bool = true;
            fix_button.GetComponent<Image>().sprite = fix_on;
            crane_control.Fixed(true);
        }
        else
        {
            fixed_bool = false;
            fix_button.GetComponent<Image>().sprite = fix_off;
            crane_control.Fixed(false);
        }
    }

    private void OnDestroy()
    {
        Manager.SceneUpdate -= SceneUpdate;
    }
}
