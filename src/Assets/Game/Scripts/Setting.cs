/*
 * Runs a settings overlay. Start shows the voice icon that matches GameData.Instance.Voice,
 * switchVoice flips that value between 1 and 0 and swaps the icons, and closeSetting removes the
 * overlay with a close sound. Unlike the pause overlay, toggling sound here leaves background
 * music alone.
 */
using UnityEngine;

using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public AudioSource voiceAudioOn;
    public AudioSource voiceAudioOff;
    // Start is called before the first frame update
    void Start()
    {
        // Only a stored value of exactly 1 counts as on.
        if (GameData.Instance.Voice == 1) {
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(false);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(true);
        } else {
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(true);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void closeSetting() {
        GameObject root = GameObject.Find("Canvas");
        // Instantiate appends "(Clone)" to the prefab name, so the overlay is matched by that
        // name. If several copies exist, Find takes the first.
        Destroy(root.transform.Find("settingLayer(Clone)").gameObject);
        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
    }

    /// <summary>
    /// For example, with Voice 1 it plays voiceAudioOff, stores 0 and shows voiceClose. Any other
    /// value leads to storing 1 and showing voiceOn.
    /// </summary>
    public void switchVoice() {
        if (GameData.Instance.Voice == 1) {
            if (GameData.Instance.Voice == 1) {
                voiceAudioOff.Play();
            }
            GameData.Instance.Voice = 0;
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(true);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(false);
            
        } else {
            if (GameData.Instance.Voice == 1) {
                voiceAudioOn.Play();
            }
            GameData.Instance.Voice = 1;
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(false);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(true);
        }
    }
}
