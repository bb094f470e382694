using UnityEngine;

public class WillComing : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Removes the "willComingLayer(Clone)" instance and plays the close sound; Canvas and
    /// clickNode must both exist.
    /// </summary>
    public void closeDialog() {
        GameObject root = GameObject.Find("Canvas");
        Destroy(root.transform.Find("willComingLayer(Clone)").gameObject);
        GameObject clickNodeObj = root.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
    }
}
