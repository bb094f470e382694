/*
 * Shows progress toward the next gift, filled once in Start from GameData.Score and
 * GameData.UnlockSkin; calling updateGiftProgress again refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelTopBanner : MonoBehaviour {
    private int[] giftScore={700,900,1000,1100,800,900,700,700,600,600,600,500,400,300,300,1200};
    /// <summary>
    /// giftScore2 is the table read below: one points threshold per gift, indexed by UnlockSkin, 16
    /// entries.
    /// </summary>
    private int[] giftScore2={700,900,1000,1100,800,900,700,700,600,600,600,500,400,400,500,1200};
    // Use this for initialization
    void Start () {
        updateGiftProgress();
    }
	// Update is called once per frame
	void Update () {
	}

    public void updateGiftProgress(){
        // Past the table's end, the last threshold, 1200, is reused, and the current gift shows
        // UnlockSkin itself rather than UnlockSkin+1.
        if(GameData.Instance.UnlockSkin>=giftScore2.Length){
            int score=GameData.Instance.Score;
            Slider sl=transform.Find("levelScore").GetComponent<Slider>(); 
            sl.value =(float)score/giftScore2[giftScore2.Length-1];
            Text progress=transform.Find("progress").GetComponent<Text>();
            progress.text=score+"/"+giftScore2[giftScore2.Length-1];
            Text progressTitle=transform.Find("progressTitle").GetComponent<Text>();
            progressTitle.text="再得"+giftScore2[giftScore2.Length-1]+"分获得奖励";
            Text currentGift=transform.Find("currentGift").GetComponent<Text>();
            currentGift.text=string.Empty+GameData.Instance.UnlockSkin;
        }else{
            int score=GameData.Instance.Score;
            Slider sl=transform.Find("levelScore").GetComponent<Slider>(); 
            // With UnlockSkin 2 and Score 400: threshold 1000, slider 0.4, progress 400/1000, 600
            // points remaining in the title, and gift number 3.
            sl.value =(float)score/giftScore2[GameData.Instance.UnlockSkin];
            Text progress=transform.Find("progress").GetComponent<Text>();
            progress.text=score+"/"+giftScore2[GameData.Instance.UnlockSkin];
            Text progressTitle=transform.Find("progressTitle").GetComponent<Text>();
            progressTitle.text="再得"+(giftScore2[GameData.Instance.UnlockSkin]-score)+"分获得奖励";
            Text currentGift=transform.Find("currentGift").GetComponent<Text>();
            currentGift.text=string.Empty+(GameData.Instance.UnlockSkin+1);
        }
    }
}
