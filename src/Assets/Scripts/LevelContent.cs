/*
 * Builds the scrollable level map once in Start: 120 entries in twelve groups. Each group is nine
 * ordinary level cells in a three-by-three grid, then one special entry and a header split.
 * Entries are placed top-down from a running y. Each entry's locked, current, completed or reward
 * state comes from GameData.Level and per-group saved flags. Update calls scrollTo on the first
 * frame to shift the content toward the player's level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelContent : MonoBehaviour {
    public GameObject ballLayerPrefab;
    public GameObject levelPrefab;
    public GameObject splitPrefab;
    public GameObject levelSpecPrefab;
    public bool autoScroll=false;

    // Use this for initialization
    void Start () {
        // LevelPageCount lives only in memory, so every fourth opening of this map within a
        // session shows the interstitial and restarts the count.
        GameData.Instance.LevelPageCount++;
        if(GameData.Instance.LevelPageCount>=4){
            showInterstitial4();
            GameData.Instance.LevelPageCount=0;
        }
        autoScroll=true;
        // Running top edge for the next row. It only moves down: 200 per split, and 840 before
        // plus 250 after each special entry.
        float y=7800;
        GameObject split;
        if (splitPrefab != null) {
            Vector2 vec = new Vector2 (0, y);
            split = Instantiate (splitPrefab, vec, Quaternion.identity);
            split.transform.SetParent (this.transform, false);
            y -= 200;
        }
        if (levelPrefab != null) {
            for(int i=0;i<120;i++){
                  GameObject item;
                // Indexes 9, 19, ..., 119 (levels 10 to 120 in steps of 10) are special entries;
                // their label is the group number (i+1)/10, from 1 to 12.
                if(i>0&& (i+1)%10==0){
                    // For the first group: after the top split, y is 7600 and the nine cells use
                    // rows 7600, 7330 and 7060. Then y drops to 6760 for the special entry, 6510
                    // for the next split, and 6310 for the next group's first row.
                    y-=840;
                    Vector2 vec = new Vector2(0,y);
                    item = Instantiate(levelSpecPrefab, vec , Quaternion.identity);
                    item.transform.SetParent(this.transform, false);
                    Text txt=item.transform.Find("levelNum").gameObject.GetComponent<Text>(); 
                    txt.text=string.Empty + (i+1)/10;
                    // With Level 21, the hand appears on the special entry labelled 2 (level 20).
                    // Clearing needHand keeps it to one entry per flag set.
                    if(GameData.Instance.needHand==true&&i+1==GameData.Instance.Level-1){
                        item.transform.Find("hand").gameObject.SetActive(true);
                        GameData.Instance.needHand=false;
                    }
                    y-=250;
                    if(i+1<=GameData.Instance.Level){
                        // Keys append the group number, e.g. levelSpecialVideo3 and levelSpecial3
                        // for group 3. Video flag 0 shows video and reward; flags 1 and 1 show
                        // only complete; video 1 with special 0 shows only reward.
                        if(GameData.Instance.getInt(GameData.key_level_special_video+(i+1)/10,0)==1){
                            if(GameData.Instance.getInt(GameData.key_level_special+(i+1)/10,0)==1){
                                GameObject lock2=item.transform.Find("lock2").gameObject; 
                                lock2.SetActive(false); 
                                GameObject video=item.transform.Find("video").gameObject; 
                                video.SetActive(false); 
                                GameObject levelIcon=item.transform.Find("levelIcon").gameObject;
                                levelIcon.SetActive(false); 

                                GameObject complete=item.transform.Find("complete").gameObject; 
                                complete.SetActive(true); 
                                GameObject reward=item.transform.Find("reward").gameObject; 
                                reward.SetActive(false); 
                            }else{
                                GameObject lock2=item.transform.Find("lock2").gameObject; 
                                lock2.SetActive(false); 
                                GameObject video=item.transform.Find("video").gameObject; 
                                video.SetActive(false); 
                                GameObject levelIcon=item.transform.Find("levelIcon").gameObject;
                                levelIcon.SetActive(false); 

                                GameObject complete=item.transform.Find("complete").gameObject; 
                                complete.SetActive(false); 
                                GameObject reward=item.transform.Find("reward").gameObject; 
                                reward.SetActive(true); 
                            }
                        }else{
                                GameObject lock2=item.transform.Find("lock2").gameObject; 
                                lock2.SetActive(false); 
                                GameObject video=item.transform.Find("video").gameObject; 
                                video.SetActive(true); 
                                GameObject levelIcon=item.transform.Find("levelIcon").gameObject;
                                levelIcon.SetActive(false); 

                                GameObject complete=item.transform.Find("complete").gameObject; 
                                complete.SetActive(false); 
                                GameObject reward=item.transform.Find("reward").gameObject; 
                                reward.SetActive(true); 
                        }
                    }else{
                        // A special entry not yet reached shows lock2 and reward, and hides video,
                        // icon and complete.
                        GameObject lock2=item.transform.Find("lock2").gameObject; 
                        lock2.SetActive(true); 
                        GameObject video=item.transform.Find("video").gameObject; 
                        video.SetActive(false); 
                        GameObject levelIcon=item.transform.Find("levelIcon").gameObject;
                        levelIcon.SetActive(false); 

                        GameObject complete=item.transform.Find("complete").gameObject; 
                        complete.SetActive(false); 
                        GameObject reward=item.transform.Find("reward").gameObject; 
                        reward.SetActive(true); 
                    }
                    // The last special entry, index 119, gets no split after it.
                    if(i<119){
                        Vector2 vec2 = new Vector2(0,y);
                        split = Instantiate(splitPrefab, vec2 , Quaternion.identity);
                        split.transform.SetParent(this.transform, false);
                        Text txt2=split.transform.Find("title").gameObject.GetComponent<Text>(); 
                        txt2.text="世界"+((i+1)/10+1);
                        y-=200;
                    }
                }else{
                    // Within a group, i%10%3 picks column -210, 0 or 210, and i%10/3 picks a row
                    // 0, 270 or 540 below y. For example, i=14 (level 15) sits at x 0, one row
                    // down.
                    Vector2 vec = new Vector2((i%10%3)*210-210,y-(i%10/3)*270);
                    item = Instantiate(levelPrefab, vec , Quaternion.identity);
                    item.transform.SetParent(this.transform, false);
                    Text txt=item.transform.Find("levelNum").gameObject.GetComponent<Text>(); 
                    txt.text=string.Empty + (i+1);
                    // Levels below GameData.Level show complete; the level equal to it shows no
                    // mark. Both show their LevelThumb/level_N thumbnail at native size, hide both
                    // locks and take the Ui/ui_frame background.
                    if(i+1<=GameData.Instance.Level){
                        if(i+1<GameData.Instance.Level){
                            GameObject complete=item.transform.Find("complete").gameObject; 
                            complete.SetActive(true); 
                        }else{
                            GameObject complete=item.transform.Find("complete").gameObject; 
                            complete.SetActive(false); 
                        }
                        GameObject levelIcon=item.transform.Find("levelIcon").gameObject; 
                        levelIcon.SetActive(true); 
                        Image image1=levelIcon.GetComponent<Image>();
                        //图片
                        Sprite sprite1 = Resources.Load("LevelThumb/level_"+(i+1), typeof(Sprite)) as Sprite;
                        if(sprite1!=null){
                            image1.sprite = sprite1;
                            image1.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(image1.sprite.textureRect.width,  image1.sprite.textureRect.height);
                        }

                        GameObject lock1=item.transform.Find("lock").gameObject; 
                        lock1.SetActive(false); 
                        GameObject lock2=item.transform.Find("lock2").gameObject; 
                        lock2.SetActive(false); 

                        Image image=item.transform.GetComponent<Image>();
                        //图片
                        Sprite sprite = Resources.Load("Ui/ui_frame", typeof(Sprite)) as Sprite;
                        image.sprite = sprite;

                    }else{
                        // Levels above GameData.Level hide the thumbnail and mark and show both
                        // locks.
                        GameObject levelIcon=item.transform.Find("levelIcon").gameObject; 
                        levelIcon.SetActive(false); 
                        GameObject complete=item.transform.Find("complete").gameObject; 
                        complete.SetActive(false); 
                        GameObject lock1=item.transform.Find("lock").gameObject; 
                        lock1.SetActive(true); 
                        GameObject lock2=item.transform.Find("lock2").gameObject; 
                        lock2.SetActive(true); 
                    }
                }
            }
        }

    }
	
	// Update is called once per frame
	void Update () {
        // autoScroll is set in Start, so scrollTo runs once, on the first Update after the map is
        // built.
        if(autoScroll){
            scrollTo();
            autoScroll=false;
        }
	}

    /// <summary>
    /// Sums an upward shift over reached indexes, starting at -540. Each third cell of a group adds
    /// 270, and each special entry adds 280, plus 200 unless it is index 119. For Level 12, indexes
    /// 2, 5 and 8 add 810 and index 9 adds 480, so the content moves up 750.
    /// </summary>
    public void scrollTo() {
        float posY=-540;
        for (int i=0;i<GameData.Instance.Level;i++) {
            if(i>0&&(i+1)%10==0){
                posY=posY+280;
                if(i<119){
                  posY=posY+200;
                }
            }else if((i+1)%10%3==0){
                posY=posY+270;
            }
        }
        Vector3 position=this.transform.position;
        position.y=position.y+posY;
        this.transform.position=position;
    }

    /// <summary>
    /// Expects this map under Canvas as levelList(Clone); shows the home background again, then
    /// destroys the map.
    /// </summary>
    public void closeLevelList(){
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("homeBg").gameObject.SetActive(true);
        Destroy(canvas.transform.Find("levelList(Clone)").gameObject);
        ClickNode clickNode=canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playCloseAudio();
    }

    /// <summary>
    /// Opens the ball list over the map at the Canvas origin and leaves the map in place.
    /// </summary>
    public void gotoBallList(){
        GameObject canvas = GameObject.Find("Canvas");
        Vector2 vec0 = new Vector2(0,0);
        GameObject ballItemLayer = Instantiate(ballLayerPrefab, vec0 , Quaternion.identity);
        ballItemLayer.transform.SetParent(canvas.transform, false);
        ClickNode clickNode=canvas.transform.Find("clickNode").gameObject.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
    }

    public void showInterstitial4(){
        GameData.Instance.showInterstitial("7");
    }

};
