/*
 * Button handlers for the failure overlay. Each one first removes the overlay instance under
 * "Canvas", then does one of two things. goHome tears down the level, hides "GameLayer" and builds
 * a new level-selection layer. restart asks the GameControl on "GameLayer" to replay the current
 * level. Both then play the shared select sound through "clickNode".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Fail : MonoBehaviour {

    public GameObject levelLayerPrefab;

    // Use this for initialization
    void Start () {
        
	}

    // Update is called once per frame
    void Update () {
    }

    public void goHome()
    {
        GameObject curCanvas = GameObject.Find("Canvas");
        // The "(Clone)" suffix is the name Unity gives instantiated prefabs. If no child has this
        // exact name, Find returns null and the .gameObject access throws.
        Destroy(curCanvas.transform.Find("failLayer(Clone)").gameObject);

        GameObject gameLayer = curCanvas.transform.Find("GameLayer").gameObject;
        GameControl gameControl = gameLayer.GetComponent<GameControl>();
        // deleteLevel runs while the layer is still active; it destroys the level clone and stops
        // its music.
        gameControl.deleteLevel();
        gameLayer.SetActive(false);

        Vector2 pos = new Vector2(0, 0);
        GameObject levelLayer = Instantiate(levelLayerPrefab, pos, Quaternion.identity);
        // Passing false keeps the prefab's local layout, so the layer sits at the canvas origin.
        levelLayer.transform.SetParent(curCanvas.transform, false);

        GameObject clickNodeObj = curCanvas.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }

    public void restart()
    {
        Debug.Log("close setting");
        GameObject curCanvas = GameObject.Find("Canvas");
        Destroy(curCanvas.transform.Find("failLayer(Clone)").gameObject);

        GameObject gameLayer = curCanvas.transform.Find("GameLayer").gameObject;
        GameControl gameControl = gameLayer.GetComponent<GameControl>();
        // GameLayer stays active here; restartGame rebuilds the level in place.
        gameControl.restartGame();


        GameObject clickNodeObj = curCanvas.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
}
