/*
 * Shows a dialog offered before a special level. Both buttons destroy "specStartLayer(Clone)" and
 * play the close sound. showVideo also stores 1 under a key made from
 * GameData.key_level_special_video and specialLevel, then requests an interstitial with the
 * argument "3".
 */
using UnityEngine;

public class SpecDialog : MonoBehaviour
{
    /// <summary>
    /// Appended to the video key, so each special level keeps its own flag.
    /// </summary>
    public string specialLevel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void closeDialog() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("specStartLayer(Clone)").gameObject);
        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
    }

    public void showVideo() {

        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("specStartLayer(Clone)").gameObject);
        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playCloseAudio();

        Debug.Log("show video:" + GameData.key_level_special_video + specialLevel + ":" + 1);
        // For example, if specialLevel is "2", the key is key_level_special_video followed by "2".
        // The flag is written before showUnlockAd is called.
        GameData.Instance.setInt(GameData.key_level_special_video + specialLevel, 1);
        showUnlockAd();
    }


    public void showUnlockAd() {
        GameData.Instance.showInterstitial("3");
    }

}
