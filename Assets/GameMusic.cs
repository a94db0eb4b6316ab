/*
 * Plays or pauses the AudioSource on the main camera and mirrors that state into the
 * gameMusicStart flag of the user data store.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
      public AudioSource player
      {
            // Looked up again on every access, so the main camera must carry an AudioSource
            // whenever any method here runs.
            get
            {
                  return Camera.main.GetComponent<AudioSource>();
            }
      }
      UserDataStore userData
      {
            get
            {
                  return Manager.instance.globalStore.userData;
            }
      }
      public void PlayMusic()
      {
            player.Play();
            userData.gameMusicStart = true;
      }
      public void StopMusic()
      {
            player.Pause();
            userData.gameMusicStart = false;
      }
      public void ToggleMusic()
      {
            if (player.isPlaying) StopMusic();
            else PlayMusic();
      }
      public void PlayMusic(bool play)
      {
            if (play) PlayMusic();
            else StopMusic();
      }
}
