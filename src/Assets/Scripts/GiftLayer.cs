/*
 * Runs the popup that reveals and grants the next ball skin. The getGift button swaps the closed
 * box effect for the opening one. Update polls the box animator until one pass finishes, then
 * calls OnOpenComplete once. OnOpenComplete names and shows the skin, advances GameData.UnlockSkin
 * and requests an interstitial. The setNow and setAfter buttons then remove this layer and
 * reactivate the layers beneath it; setNow also equips the new skin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftLayer : MonoBehaviour {
    /// <summary>
    /// Display names indexed by the same number used in the Ball/ball sprite paths, 0 to 16.
    /// </summary>
    public string[] nameArray= new string[]{ "默认", "唱片", "宝石", "眼球", "光环", "原子", "火球", "水果", "笑脸", "蜂蜜", "篮球", "行星", "音符", "六边形", "能量", "心形","警车"};

	public AudioSource enterAudio;
	public AudioSource openAudio;
	public AudioSource giftAudio;

    /// <summary>
    /// hasGet limits getGift to one run; hasView stops Update from calling OnOpenComplete again
    /// once it has run.
    /// </summary>
    private bool hasGet;
    private bool hasView=false;
    private Animator animator;
    // Use this for initialization
    void Start () {
        hasGet=false;
        hasView=false;
        animator=transform.Find("Box_Effect_02").Find("box_ani_02").gameObject.GetComponent<Animator>(); 
		// Every sound in this layer plays only when GameData.Voice is 1.
		if( GameData.Instance.Voice==1){
            Debug.Log("enterAudio:"+GameData.Instance.Voice);
			enterAudio.Play();
		}
    }
	
	// Update is called once per frame
	void Update () {
        if(!hasView){
            // normalizedTime reaches 1 once the current state on layer 0 has played through a
            // single time.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                OnOpenComplete();
            }
        }
	}

    public void getGift(){
        Debug.Log("hasGet:"+hasGet);
        if(!hasGet){
            transform.Find("Box_Effect_01").gameObject.SetActive(false);
            transform.Find("Box_Effect_02").gameObject.SetActive(true);
            transform.Find("clickTitle").gameObject.SetActive(false);
            transform.Find("click").gameObject.SetActive(false);
            hasGet=true;
            if(GameData.Instance.Voice==1){
                giftAudio.Play();
            }
        }
    }
	public void OnOpenComplete () {
        hasView=true;
        transform.Find("wrapResult").gameObject.SetActive(true);
        // On the first gift only, the setAfter button is hidden and setNow is moved 160 units left
        // so it stands alone. Clearing the saved flag gives later gifts both choices.
        if(GameData.Instance.UnlockSkinFirst==1){
            transform.Find("wrapResult").Find("setAfter").gameObject.SetActive(false); 
            Vector3 position=transform.Find("wrapResult").Find("setNow").position;
            position.x=position.x-160;
            transform.Find("wrapResult").Find("setNow").position=position;
            GameData.Instance.UnlockSkinFirst=0;
        }
        Text txt=transform.Find("wrapResult").Find("giftName").gameObject.GetComponent<Text>(); 
        // With UnlockSkin 3, the popup shows name 4 and sprite Ball/ball4, and UnlockSkin becomes
        // 4. Once UnlockSkin is 16, 17 is not below the 17 names, so the else branch shows skin 16
        // again without advancing.
        if(GameData.Instance.UnlockSkin+1<nameArray.Length){
            txt.text=nameArray[GameData.Instance.UnlockSkin+1];
            Image image=transform.Find("wrapResult").Find("giftIcon").GetComponent<Image>();
            //图片
            Sprite sprite = Resources.Load("Ball/ball"+(GameData.Instance.UnlockSkin+1), typeof(Sprite)) as Sprite;
            if(sprite!=null){
                image.sprite = sprite;
                // Sizes the icon to the sprite's own texture rectangle so it is shown at native
                // pixel size.
                image.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(image.sprite.textureRect.width,  image.sprite.textureRect.height);
            }
            GameData.Instance.UnlockSkin=GameData.Instance.UnlockSkin+1;
        }else{
            txt.text=nameArray[GameData.Instance.UnlockSkin];
            Image image=transform.Find("wrapResult").Find("giftIcon").GetComponent<Image>();
            //图片
            Sprite sprite = Resources.Load("Ball/ball"+GameData.Instance.UnlockSkin, typeof(Sprite)) as Sprite;
            Debug.Log("sprite1:"+sprite);
            if(sprite!=null){
                image.sprite = sprite;
                image.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(image.sprite.textureRect.width,  image.sprite.textureRect.height);
            }
        }
		if(GameData.Instance.Voice==1){
			openAudio.Play();
		}
        showUnlockAd();
	}

    public void setNow(){
        // UnlockSkin was already advanced in OnOpenComplete, so this equips the skin just
        // revealed.
        GameData.Instance.Skin=GameData.Instance.UnlockSkin;
        GameObject canvas = GameObject.Find("Canvas");
        // Finds this layer by its instantiated name under Canvas, then reactivates whichever of
        // the three listed objects exist.
        Destroy(canvas.transform.Find("giftLayer(Clone)").gameObject);
        ClickNode clickNode = canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
        if (canvas.transform.Find("successLayer(Clone)") != null) {
            canvas.transform.Find("successLayer(Clone)").gameObject.SetActive(true);
        }
        if (canvas.transform.Find("specialWillLayer(Clone)") != null) {
            canvas.transform.Find("specialWillLayer(Clone)").gameObject.SetActive(true);
        }
        if (canvas.transform.Find("GameLayer") != null) {
            canvas.transform.Find("GameLayer").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same teardown as setNow, but Skin is left unchanged; the unlock itself was already saved in
    /// OnOpenComplete.
    /// </summary>
    public void setAfter(){
        GameObject canvas = GameObject.Find("Canvas");
        Destroy(canvas.transform.Find("giftLayer(Clone)").gameObject);
        ClickNode clickNode = canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
        if (canvas.transform.Find("successLayer(Clone)") != null) {
            canvas.transform.Find("successLayer(Clone)").gameObject.SetActive(true);
        }
        if (canvas.transform.Find("specialWillLayer(Clone)") != null) {
            canvas.transform.Find("specialWillLayer(Clone)").gameObject.SetActive(true);
        }
        if (canvas.transform.Find("GameLayer") != null) {
            canvas.transform.Find("GameLayer").gameObject.SetActive(true);
        }
    }
    public void showUnlockAd(){
        GameData.Instance.showInterstitial("4");
    }
}
