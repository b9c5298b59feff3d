/*
 * Restores music, effects and joystick settings from ZPlayerPrefs on start, and serves as the
 * callback target for the settings UI, which writes every change back. The two volume sliders
 * drive exposed AudioMixer parameters, and a value of exactly -40 means off: the matching
 * AudioManager channel is muted, the icon switches to VolumeOff and a 0 flag is stored. The mute
 * buttons toggle a slider between -40 and 0 and update the same flag and float. The sensitivity
 * callback only stores the value and asks the camera controller to reapply it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    public AudioMixer Music;
    public AudioMixer Effects;

    public int VolumeBool;
    public int EffectBool;

    public Slider VolumeSlider;
    public Slider EffectSlider;
    public Slider SensitivitySlider;

    public Image VolumeOnOff;
    public Image VolumeEffectsOnOff;
    public Sprite VolumeOn;
    public Sprite VolumeOff;

    public CameraController CamControl;

    void Start()
    {
        // Runs before any read below so that every Get goes through an initialized ZPlayerPrefs.
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        // Falls back to 2 when no sensitivity has been saved yet.
        SensitivitySlider.value = ZPlayerPrefs.GetFloat("SensibilityJoystick", 2f);
        VolumeSlider.value = ZPlayerPrefs.GetFloat("VolumeFloat");
        EffectSlider.value = ZPlayerPrefs.GetFloat("EffectFloat");
        // A default of 1 leaves both channels audible on a first run, when no flag has been
        // stored.
        VolumeBool = ZPlayerPrefs.GetInt("VolumeBool", 1);
        EffectBool = ZPlayerPrefs.GetInt("EffectBool", 1);

        // Start only mutes a channel here; it never unmutes one.
        if (VolumeBool == 0)
        {
            FindObjectOfType<AudioManager>().Mute("Music");
        }

        if(EffectBool == 0)
        {
            FindObjectOfType<AudioManager>().Mute("Effect");
        }
    }

    public void SetVolume(float volume)
    {
        Music.SetFloat("Volume", volume);

        // Only exactly -40 counts as off. A value below -40 matches neither branch, so the icon
        // and flag keep their old state while the float is still saved. For example, -12 gives on,
        // and -40 gives off.
        if (volume == -40f)
        {
            VolumeOnOff.sprite = VolumeOff;
            FindObjectOfType<AudioManager>().Mute("Music");
            ZPlayerPrefs.SetInt("VolumeBool", 0);
        }
        if (volume > -40f)
        {
            VolumeOnOff.sprite = VolumeOn;
            FindObjectOfType<AudioManager>().DisableMute("Music");
            ZPlayerPrefs.SetInt("VolumeBool", 1);
        }
        // Saved after either branch, so the stored float always tracks the last slider value.
        ZPlayerPrefs.SetFloat("VolumeFloat", volume);
    }

    public void SetVolumeEffect(float volume)
    {
        Effects.SetFloat("VolumeEffect", volume);
        if (volume == -40f)
        {
            VolumeEffectsOnOff.sprite = VolumeOff;
            FindObjectOfType<AudioManager>().Mute("Effect");
            ZPlayerPrefs.SetInt("EffectBool", 0);
        }
        if (volume > -40f)
        {
            VolumeEffectsOnOff.sprite = VolumeOn;
            FindObjectOfType<AudioManager>().DisableMute("Effect");
            ZPlayerPrefs.SetInt("EffectBool", 1);
        }
        ZPlayerPrefs.SetFloat("EffectFloat", volume);
    }

    public void MuteMusic()
    {
        // This works as a toggle. Any level other than -40, such as -12, drops to -40. From -40
        // the slider goes back to 0, not to the earlier level.
        if(VolumeSlider.value != -40f)
        {
            VolumeOnOff.sprite = VolumeOff;
            VolumeSlider.value = -40f;
            FindObjectOfType<AudioManager>().Mute("Music");
            ZPlayerPrefs.SetInt("VolumeBool", 0);
            // Written after the assignment, so the stored value is the new slider value of -40.
            ZPlayerPrefs.SetFloat("VolumeFloat", VolumeSlider.value);
        }
        else
        {
            VolumeOnOff.sprite = VolumeOn;
            VolumeSlider.value = 0f;
            FindObjectOfType<AudioManager>().DisableMute("Music");
            ZPlayerPrefs.SetInt("VolumeBool", 1);
            ZPlayerPrefs.SetFloat("VolumeFloat", VolumeSlider.value);
        }
    }

    public void MuteEffect()
    {
        // Same toggle as MuteMusic, applied to the effects slider, icon, channel and keys.
        if (EffectSlider.value != -40f)
        {
            VolumeEffectsOnOff.sprite = VolumeOff;
            EffectSlider.value = -40f;
            FindObjectOfType<AudioManager>().Mute("Effect");
            ZPlayerPrefs.SetInt("EffectBool", 0);
            ZPlayerPrefs.SetFloat("EffectFloat", EffectSlider.value);
        }
        else
        {
            VolumeEffectsOnOff.sprite = VolumeOn;
            EffectSlider.value = 0f;
            FindObjectOfType<AudioManager>().DisableMute("Effect");
            ZPlayerPrefs.SetInt("EffectBool", 1);
            ZPlayerPrefs.SetFloat("EffectFloat", EffectSlider.value);
        }
    }

    public void JoySensitivity(float sensitivity)
    {
        // The value is saved even when no CameraController is assigned.
        ZPlayerPrefs.SetFloat("SensibilityJoystick", sensitivity);
        if (CamControl != null)
            CamControl.ApplySensitivity();
    }
}
