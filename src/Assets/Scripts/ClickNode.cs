/*
 * Plays the select or the close click sound, each only while GameData.Instance.Voice equals 1; any
 * other value keeps both silent.
 */
using UnityEngine;

public class ClickNode : MonoBehaviour
{
    public AudioSource selectAudio;
    public AudioSource closeAudio;

    public void playSelectAudio() {
        if (GameData.Instance.Voice == 1) {
            selectAudio.Play();
        }
    }

    public void playCloseAudio() {
        if (GameData.Instance.Voice == 1) {
            closeAudio.Play();
        }
    }
}
