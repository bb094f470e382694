/*
 * Handles the buttons of a pause overlay that sits under the "Canvas" object, letting the player
 * toggle sound, resume, restart or return to the level screen. Sound state lives in the shared
 * GameData.Instance.Voice, where exactly 1 means on and any other value means off. Start shows the
 * matching icon under "voiceBg". Each exit button destroys the overlay by its clone name, calls
 * the GameControl component on "GameLayer", and then plays a click through the ClickNode component
 * on "clickNode".
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public AudioSource voiceAudioOn;
    /// <summary>
    /// Plays in the branch that turns sound off, just before Voice is changed from 1 to 0.
    /// </summary>
    public AudioSource voiceAudioOff;
    /// <summary>
    /// Instantiated by goHome to bring back the level screen once the game layer is hidden.
    /// </summary>
    public GameObject levelLayerPrefab;

    // Start is called before the first frame update
    void Start()
    {
        // Only the exact value 1 shows voiceOn; 0 or any other stored value shows voiceClose.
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

    /// <summary>
    /// Flips Voice between 1 and 0 and keeps the icons and the background music in step with it.
    /// For example, with Voice 1 it plays voiceAudioOff, stores 0, shows voiceClose and calls
    /// stopAudioBgm. From 0 it stores 1, shows voiceOn and calls resumeAudioBgm.
    /// </summary>
    public void switchVoice() {
        if (GameData.Instance.Voice == 1) {
            if (GameData.Instance.Voice == 1) {
                voiceAudioOff.Play();
            }
            GameData.Instance.Voice = 0;
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(true);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(false);

            // GameObject.Find returns null when no active "Canvas" exists, and the next line would
            // then throw.
            GameObject root = GameObject.Find("Canvas");
            GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
            GameControl game = gameLayer.GetComponent<GameControl>();
            game.stopAudioBgm();
        } else {
            if (GameData.Instance.Voice == 1) {
                voiceAudioOn.Play();
            }
            GameData.Instance.Voice = 1;
            transform.Find("voiceBg").Find("voiceClose").gameObject.SetActive(false);
            transform.Find("voiceBg").Find("voiceOn").gameObject.SetActive(true);

            GameObject root = GameObject.Find("Canvas");
            GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
            GameControl game = gameLayer.GetComponent<GameControl>();
            game.resumeAudioBgm();
        }

        
    }

    /// <summary>
    /// The order matters here: remove the overlay, clear the level through deleteLevel, hide
    /// GameLayer, and only then add the level screen on top of the canvas.
    /// </summary>
    public void goHome() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("pauseLayer(Clone)").gameObject);
        GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
        GameControl game = gameLayer.GetComponent<GameControl>();
        game.deleteLevel();
        gameLayer.SetActive(false);

        Vector2 pos = new Vector2(0,0);
        GameObject item = Instantiate(levelLayerPrefab, pos, Quaternion.identity);
        // Passing false keeps the local position (0,0) relative to the Canvas rather than
        // converting it from world space.
        item.transform.SetParent(root.transform, false);

        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }

    /// <summary>
    /// Removes the overlay and leaves the GameControl object in charge of rebuilding the current
    /// level through restartGame.
    /// </summary>
    public void restart() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("pauseLayer(Clone)").gameObject);
        GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
        GameControl game = gameLayer.GetComponent<GameControl>();
        game.restartGame();

        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }

    /// <summary>
    /// Unpauses through GameControl.resume once the overlay is gone.
    /// </summary>
    public void continueGame() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("pauseLayer(Clone)").gameObject);
        GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
        GameControl game = gameLayer.GetComponent<GameControl>();
        game.resume();

        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
}
