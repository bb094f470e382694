/*
 * Home-screen button handlers: the level list hides this object and then adds a copy of its prefab
 * under the Canvas, settings adds its copy over the still visible home, and the market goes
 * through GameData; each then plays the select sound of Canvas's clickNode child.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    public GameObject levelListPrefab;
    public GameObject settingPrefab;

    public void openLevelList() {
        gameObject.SetActive(false);
        openLayer(levelListPrefab);
    }

    public void openSetting() {
        openLayer(settingPrefab);
    }

    public void gotoMarket() {
        GameData.Instance.gotoMarket();
        playSelectAudio();
    }

    private void openLayer(GameObject prefab) {
        GameObject root = GameObject.Find("Canvas");
        Vector2 pos = new Vector2(0,0);
        GameObject item = Instantiate(prefab, pos, Quaternion.identity);
        item.transform.SetParent(root.transform, false);
        playSelectAudio();
    }

    private void playSelectAudio() {
        GameObject root = GameObject.Find("Canvas");
        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
}
