/*
 * Applies the saved sound options to a set of audio sources. Effect sources are muted or unmuted,
 * and background music is played or stopped. The values come from DBController.optionDB, which
 * must be initialized beforehand.
 */
using UnityEngine;

public class SoundHolder : MonoBehaviour 
{

    public AudioSource Laugh;
    public AudioSource Fright;     //짜증 
    
    public AudioSource Button;
    public AudioSource Bgm;
    public AudioSource Levelup;

    public AudioSource GachaCoinSet;
    public AudioSource GachaCoinTurn;
    public AudioSource GachaLight;
    public AudioSource GachaBall;

    public void Start () 
  {
      // Delays ApplySoundOption by 0.1 seconds through LeanTween.
      LeanTween.delayedCall(0.1f, ApplySoundOption); 
  }

  /// <summary>
  /// It is public and reads the options fresh each time, so it can be called again to reapply
  /// changed flags.
  /// </summary>
  public void ApplySoundOption()
    {
        if (DBController.optionDB["sound_fx"]["value"].AsBool)
        {
            muteAudio(Button, false);
            muteAudio(Fright, false);
            muteAudio(Laugh, false);
            muteAudio(Levelup, false);
            muteAudio(GachaCoinSet, false);
            muteAudio(GachaCoinTurn, false);
            muteAudio(GachaLight, false);
            muteAudio(GachaBall, false);                
        }
        else
        {
            muteAudio(Button, true);
            muteAudio(Fright, true);
            muteAudio(Laugh, true);
            muteAudio(Levelup, true);
            muteAudio(GachaCoinSet, true);
            muteAudio(GachaCoinTurn, true);
            muteAudio(GachaLight, true);
            muteAudio(GachaBall, true);   
        }

        // Bgm is used without the null check that muteAudio applies, so it must be assigned.
        if (DBController.optionDB["sound_bg"]["value"].AsBool)
        {
            Bgm.Play(); 
        }
        else
        {
            Bgm.Stop();
        }
    }
	
    /// <summary>
    /// Unassigned sources are skipped.
    /// </summary>
    private void muteAudio(AudioSource _source, bool _isMute)
    {
        if (_source != null)
        {
            _source.mute = _isMute;
        }
    }
}
