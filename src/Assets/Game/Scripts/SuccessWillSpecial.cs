/*
 * Backs the overlay shown after a level that leads toward a special level, found by the clone name
 * "specialWillLayer(Clone)". Its goHome, newGame and setXP work the same way as in the ordinary
 * success overlay, and it offers no next-level action.
 */
using UnityEngine;

public class SuccessWillSpecial : MonoBehaviour
{
    public GameObject levelLayerPrefab;
    public GameObject ballLayerPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Toggles the child "xp", which must be a direct child of this overlay.
    /// </summary>
    public void setXP(bool flag) {
        transform.Find("xp").gameObject.SetActive(flag);
    }

    /// <summary>
    /// Removes the overlay, clears and hides GameLayer, and then adds the level screen at the
    /// Canvas origin.
    /// </summary>
    public void goHome() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("specialWillLayer(Clone)").gameObject);
        GameObject gameLayer = root.transform.Find("GameLayer").gameObject;
        GameControl game = gameLayer.GetComponent<GameControl>();
        game.deleteLevel();
        gameLayer.SetActive(false);

        Vector2 pos = new Vector2(0,0);
        GameObject item = Instantiate(levelLayerPrefab, pos, Quaternion.identity);
        item.transform.SetParent(root.transform, false);

        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }

    /// <summary>
    /// Keeps the overlay and only adds the ball layer as the topmost child of the Canvas before
    /// playing the select sound.
    /// </summary>
    public void newGame() {
        Debug.Log("newGame");
        
        GameObject root = GameObject.Find("Canvas");

        Vector2 pos = new Vector2(0,0);
        GameObject item = Instantiate(ballLayerPrefab, pos, Quaternion.identity);
        item.transform.SetParent(root.transform, false);

        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
}
