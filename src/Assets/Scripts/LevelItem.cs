/*
 * Handles a tap on an ordinary level cell. It reads the level number back from the levelNum label
 * and, if that level is reached, closes the map and starts the level in GameLayer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {
    public GameObject willComingPrefab;//暂未开放dialog预制体

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void itemClick(){
        Text txt=transform.Find("levelNum").gameObject.GetComponent<Text>(); 
        string levelIndex=txt.text;
        // The label holds the number set by LevelContent; non-numeric text makes Int32.Parse
        // throw. Taps on levels above GameData.Level do nothing.
        int value=Int32.Parse(levelIndex);
        if(value<=GameData.Instance.Level){
            // Levels 200 and above open willComingPrefab instead of starting.
            if(value<200){
                startGame(levelIndex);
            }else{
                showWillComingDialog();
            }
        }
    }

    public void showWillComingDialog(){
        GameObject canvas = GameObject.Find("Canvas");
        Vector2 vec0 = new Vector2(0,0);
        GameObject willComingDialog = Instantiate(willComingPrefab, vec0 , Quaternion.identity);
        willComingDialog.transform.SetParent(canvas.transform, false);
        ClickNode clickNode=canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
    
    public void startGame(string levelIndex) {
        GameObject canvas = GameObject.Find("Canvas");
        Destroy(canvas.transform.Find("levelList(Clone)").gameObject);
        GameObject gameLayerObj = canvas.transform.Find("GameLayer").gameObject;
        gameLayerObj.SetActive(true);
        GameControl gameControl = gameLayerObj.GetComponent<GameControl>();
        // An ordinary start passes false here; LevelSpecItem makes the same call with true.
        gameControl.initGame(levelIndex, false);
        ClickNode clickNode=canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }
}
