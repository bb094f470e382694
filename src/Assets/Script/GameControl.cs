/*
 * Runs one level of a ball-launching game. initGame loads the numbered level prefab under this
 * object. Each startBall call then releases the next numbered ball along its DOTween path, lights
 * its prompt icon and moves the highlighted track to the next ball. Once every ball is out, a
 * three-tick countdown starts and ends in startSuccess, unless startFail ends the run first.
 * GameData.Instance.GameStart lets only one of those outcomes happen per run. Level children are
 * found by name (ball1.., game1.., start1.., ballAuto1..), and Update drives the countdown, a
 * delayed refresh after restart and the animated gift progress bar.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour {

    public AudioSource beatVoice;
    public AudioSource failVoice;
    public AudioSource successVoice;

    /// <summary>
    /// Seconds left on the countdown display. It is reset to 3 by initGame and lowered once per
    /// tick in Update.
    /// </summary>
    private int countdown = 3;
    private float timeCount = 0;

    /// <summary>
    /// Set by startCountdown after the last ball and cleared by pause, success and fail. resume
    /// turns it back on only when every ball has already been launched.
    /// </summary>
    private bool needCountdown = false;
    /// <summary>
    /// Set only by the two-argument initGame. restartGame calls the one-argument overload, so a
    /// replay keeps the previous value.
    /// </summary>
    private bool mIsSpecial = false;

    public GameObject giftLayerPrefab;
    public GameObject specialWillLayerPrefab;
    public GameObject successLayerPrefab;
    public GameObject promptPrefab;
    public GameObject failLayerPrefab;
    public GameObject pausePrefab;

    /// <summary>
    /// The level number as a string. It is concatenated into prefab and child names and also parsed
    /// with int.Parse, so it must be numeric.
    /// </summary>
    private string levelIndex;
    /// <summary>
    /// 1-based number of the next ball to launch. It exceeds ballCount once the last ball is out.
    /// </summary>
    private int ballIndex = 1;
    private int ballCount = 0;

    /// <summary>
    /// After restartGame, Update waits until refreshcount passes 1 before re-running turnOnNext and
    /// initBallCount. Destroy only takes effect at the end of the frame, so at restart time Find
    /// may still return the old clone, which has the same name.
    /// </summary>
    private bool refreshStart = false;
    private int refreshcount = 0;
    /// <summary>
    /// While true, Update calls updateGiftProgress every frame, so the bar counts up 2 points per
    /// frame.
    /// </summary>
    private bool refreshScore = false;
    private int[] giftScore = new int[16] { 700, 900, 1000, 1100, 800, 900, 700, 700, 600, 600, 600, 500, 400, 300, 300, 1200 };
    /// <summary>
    /// Score needed for each gift, indexed by GameData.Instance.UnlockSkin. An UnlockSkin of 16 or
    /// more means every gift has been unlocked.
    /// </summary>
    private int[] giftScore2 = new int[16] { 700, 900, 1000, 1100, 800, 900, 700, 700, 600, 600, 600, 500, 400, 400, 500, 1200 };
    /// <summary>
    /// The score value the progress bar currently shows; it counts up toward
    /// GameData.Instance.Score.
    /// </summary>
    private int startScore = 0;

    public AudioSource audioMgr;
    private AudioClip audioClip;
    /// <summary>
    /// Empty until playAudioBgm runs for this level; resumeAudioBgm only restarts music when it is
    /// non-empty.
    /// </summary>
    private string curAudioName = string.Empty;

    // Use this for initialization
    void Start () {
        
	}

    // Update is called once per frame
    void Update () {
        if (needCountdown)
        {
            timeCount += Time.deltaTime;
            // Ticks fire just over one second apart. With countdown 3 the display goes 3, 2, 1, 0,
            // and startSuccess runs on the tick that reaches 0.
            if (timeCount > 1)
            {
                timeCount = 0;
                countdown--;
                Text countdownText = transform.Find("countdown").Find("count").GetComponent<Text>();
                countdownText.text = string.Empty + countdown;
                if (countdown <= 0)
                {
                    startSuccess();
                }

            }
        }

        if (refreshStart)
        {
            refreshcount++;
            // Runs on the second Update after restartGame, once the deferred Destroy of the old
            // clone has completed.
            if (refreshcount > 1)
            {
                refreshStart = false;
                turnOnNext();
                initBallCount();
            }
        }

        if (refreshScore)
        {
            updateGiftProgress();
        }
    }

    public void initGame(string index, bool isSpecial)
    {
        mIsSpecial = isSpecial;
        initGame(index);
    }

    /// <summary>
    /// Resets the per-run fields before loading the level. Both nextGame and restartGame rely on
    /// this after destroying the old clone.
    /// </summary>
    public void initGame(string index)
    {
        levelIndex = index;
        ballIndex = 1;
        ballCount = 0;
        countdown = 3;
        timeCount = 0;
        needCountdown = false;
        curAudioName = string.Empty;
        // The path is "Prefabs/level" + levelIndex; if no such resource exists, Instantiate
        // receives null and throws.
        GameObject levelGame = (GameObject)Resources.Load("Prefabs/level" + levelIndex);

        GameObject level = Instantiate(levelGame, new Vector2(0, 0), Quaternion.identity);
        level.transform.SetParent(transform, false);
        // After SetParent the new level is the last child. Moving it to childCount-2 places it
        // just before the child that was previously last, so that child keeps drawing above it.
        level.transform.SetSiblingIndex(transform.childCount-2);

        // GameStart gates startBall, startFail and startSuccess. The two end states clear it, so
        // only the first of them takes effect.
        GameData.Instance.GameStart = true;
        initBallCount();
        stopAudioBgm();
        initTopTitle();
        turnOnNext();
        // The top banner is hidden during play and shown again by startSuccess.
        this.transform.Find("topBanner").gameObject.SetActive(false);
    }


    public void nextGame()
    {
        // Destroys the current clone, then loads the next number as a non-special level; for
        // example "12" becomes "13".
        Destroy(this.transform.Find("level" + levelIndex + "(Clone)").gameObject);
        int level = int.Parse(levelIndex);
        level++;
        initGame(level + string.Empty, false);
    }

    public void restartGame()
    {
        Destroy(this.transform.Find("level" + levelIndex + "(Clone)").gameObject);
        refreshStart = true;
        refreshcount = 0;
        initGame(levelIndex);
        
    }

    public void initTopTitle()
    {
        Transform level = this.transform.Find("level");
        Text title = level.gameObject.GetComponent<Text>();
        // Puts the level number after a fixed label in the title text.
        title.text = "关卡" + levelIndex;
    }

    public void initBallCount()
    {
        ballCount = 0;
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            // Counts ball1, ball2, … until the first missing name, with at most 9. A gap such as
            // ball1, ball3 gives a count of 1.
            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ball" + (i));
                if (ball != null)
                {
                    ballCount++;
                }
                else
                {
                    break;
                }
            }
        }
        Transform promptBg = this.transform.Find("promptBg");
        // Removes old prompt icons from the end backwards, so child indices stay valid while
        // looping.
        for (int i = promptBg.childCount - 1; i >= 0; i--)
        {
            Destroy(promptBg.GetChild(i).gameObject);
        }
        // Centres the row with 40-unit spacing. With 4 balls the start is -(3)/2×40 = -60, giving
        // x offsets -60, -20, 20, 60.
        float distance = -(ballCount - 1) / 2f * 40;
        for (int i = 0; i < ballCount; i++)
        {
            GameObject prompt = Instantiate(promptPrefab, promptBg.position + new Vector3( distance+(i)*40, 0, 0), Quaternion.identity,promptBg);     
            Image image = prompt.GetComponent<Image>();
            // Sprites cycle through six designs: ball 7 (i = 6) uses design 1 again. This loads
            // the "levelprompt_n_n" sprite, and lightPrompt later swaps in "levelprompt_n".
            image.sprite = Resources.Load("Ui/levelprompt_" + (i % 6+1) + "_" + (i % 6+1), typeof(Sprite)) as Sprite;
        }
    }

    public void lightPrompt(int index)
    {
        Transform promptBg = this.transform.Find("promptBg");
        // index is 0-based and relies on prompts being created in ball order, so child i belongs
        // to ball i+1.
        GameObject prompt = promptBg.GetChild(index).gameObject;
        Image image = prompt.GetComponent<Image>();
        image.sprite = Resources.Load("Ui/levelprompt_" + (index % 6 + 1), typeof(Sprite)) as Sprite;
    }

    public void lightAllLine()
    {
        // Activates game1, game2, … up to the first missing name, with at most 9, so every track
        // shows once the last ball is out.
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            for (int i = 1; i < 10; i++)
            {
                Transform game = level.Find("game" + (i));
                if (game != null)
                {
                    game.gameObject.SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void turnOnNext()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        // The level clone is not null-checked here, so this needs the clone to exist. When
        // ballIndex is past the last ball, ball is null and nothing changes.
        Transform ball = level.Find("ball" + (ballIndex));
        if (ball != null)
        {
            Transform num = ball.Find("num");
            if (num != null)
            {
                Text text = num.gameObject.GetComponent<Text>();
                // The ball's "num" text names which game/start pair belongs to it, so ball order
                // and track numbering can differ. That pair must exist or this throws.
                Transform game = level.Find("game" + text.text);
                game.gameObject.SetActive(true);
                Transform start = level.Find("start" + text.text);
                start.Find("effect").gameObject.SetActive(true);
            }
        }
    }

    public void closeLast()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        // Same lookup as turnOnNext. startBall calls it before ballIndex++, so it switches off the
        // track of the ball being launched.
        Transform ball = level.Find("ball" + (ballIndex));
        if (ball != null)
        {
            Transform num = ball.Find("num");
            if (num != null)
            {
                Text text = num.gameObject.GetComponent<Text>();
                Transform game = level.Find("game" + text.text);
                game.gameObject.SetActive(false);
                Transform start = level.Find("start" + text.text);
                start.Find("effect").gameObject.SetActive(false);
            }
        }
    }

    public void startCountdown()
    {
        transform.Find("countdown").gameObject.SetActive(true);
        needCountdown = true;
        Text countdownText = transform.Find("countdown").Find("count").GetComponent<Text>();
        countdownText.text = string.Empty + countdown;
    }

    public void startBall()
    {
        // Does nothing until initGame has set GameStart, and nothing after the run has ended.
        if (GameData.Instance.GameStart)
        {
            Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
            Transform ball = level.Find("ball" + (ballIndex));
            if (ball != null)
            {
                lightPrompt(ballIndex - 1);
                if (ballIndex == 1)
                {
                    // Music is picked from 11 tracks by level number. Level 23 gives 23 % 11 + 1 =
                    // 2, so "Audio/level2" plays.
                    playAudioBgm((int.Parse(levelIndex) % 11 + 1) + string.Empty);
                }
                GameObject ballObject = ball.gameObject;
                ballObject.SetActive(true);

                // The selected skin is loaded from Resources by GameData.Instance.Skin and
                // attached as a child of the ball.
                GameObject skin = (GameObject)Resources.Load("Skin/skin" + GameData.Instance.Skin);
                GameObject skinObject = Instantiate(skin, new Vector2(0, 0), Quaternion.identity);
                skinObject.transform.SetParent(ball, false);

                DOTweenPath path = ballObject.GetComponent<DOTweenPath>();
                path.DOPlay();

                // Order matters: closeLast uses the old ballIndex, and turnOnNext uses the
                // incremented one.
                closeLast();
                ballIndex++;
                turnOnNext();
                // The last ball has just been launched; the countdown runs and every track is
                // shown.
                if (ballIndex > ballCount)
                {
                    //掉落
                    startCountdown();
                    lightAllLine();
                }

            // The beat sound only plays when a ball was actually launched.
            if (GameData.Instance.Voice == 1)
            {
                beatVoice.Play();
            }
            }
        }
    }

    

    public void deleteLevel()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            Destroy(level.gameObject);
        }
        stopAudioBgm();
    }

    public void pause()
    {
    }

    /// <summary>
    /// Resumes the tweens. The countdown only resumes if all balls were already out, matching when
    /// startCountdown would have started it.
    /// </summary>
    public void resume()
    {
        resumeBall();
        needCountdown = ballIndex > ballCount;
    }

    public void startPause()
    {
        GameObject curCanvas = GameObject.Find("Canvas");
        pause();

        Vector2 pos = new Vector2(0, 0);
        GameObject pauseLayer = Instantiate(pausePrefab, pos, Quaternion.identity);
        pauseLayer.transform.SetParent(curCanvas.transform, false);

        GameObject clickNodeObj = curCanvas.transform.Find("clickNode").gameObject;
        ClickNode clickNode = clickNodeObj.GetComponent<ClickNode>();
        clickNode.playSelectAudio();
        // Freezes launched balls and stops the countdown while the pause layer is shown.
        pauseBall();
        needCountdown = false;
    }

    public void pauseBall()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            // Only balls below ballIndex have been launched and have running paths; ballAuto
            // children are all paused, up to the first missing name.
            for (int i = 1; i < ballIndex; i++)
            {
                Transform ball = level.Find("ball" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPause();
                }
                else
                {
                    break;
                }
            }

            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ballAuto" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPause();
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void resumeBall()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            for (int i = 1; i < ballIndex; i++)
            {
                Transform ball = level.Find("ball" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPlay();
                }
                else
                {
                    break;
                }
            }

            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ballAuto" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPlay();
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void startFail()
    {
        // The countdown is hidden even if the run has already ended. The overlay, sound and throw
        // happen only once per run because GameStart is cleared here.
        this.transform.Find("countdown").gameObject.SetActive(false);
        needCountdown = false;
        if (GameData.Instance.GameStart)
        {
            showGameOverAd();
            GameData.Instance.GameStart = false;
            GameObject curCanvas = GameObject.Find("Canvas");
            Vector2 pos = new Vector2(0, 0);
            GameObject failLayer = Instantiate(failLayerPrefab, pos, Quaternion.identity);
            failLayer.transform.SetParent(curCanvas.transform, false);
            if (GameData.Instance.Voice == 1)
            {
                failVoice.Play();
            }
            throwBall();
        }
    }

    /// <summary>
    /// On failure, every ball and ballAuto stops its path and is flung upward with very high
    /// gravity, so it arcs off the screen.
    /// </summary>
    public void throwBall()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ball" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPause();
                    Rigidbody2D rigi = ball.GetComponent<Rigidbody2D>();
                    rigi.mass = 100;
                    rigi.gravityScale = 100;
                    rigi.freezeRotation = true;
                    // Seeding with the ball number makes each ball's push repeat on every failure.
                    // Next(0, 40) − 20 gives a sideways factor from −20 to 19, multiplied by 1000.
                    System.Random rand = new System.Random(i);
                    int random = rand.Next(0, 40) - 20;
                    rigi.AddForce(new Vector2((random) * 1000, 30000), ForceMode2D.Impulse);
                }
                else
                {
                    break;
                }
            }

            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ballAuto" + (i));
                if (ball != null)
                {
                    DOTweenPath path = ball.gameObject.GetComponent<DOTweenPath>();
                    path.DOPause();
                    Rigidbody2D rigi = ball.GetComponent<Rigidbody2D>();
                    rigi.mass = 100;
                    rigi.gravityScale = 100;
                    rigi.freezeRotation = true;
                    System.Random rand = new System.Random(i);
                    int random = rand.Next(0, 40) - 20;
                    Debug.Log("random:" + random);
                    rigi.AddForce(new Vector2((random) * 1000, 30000), ForceMode2D.Impulse);
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void addSuccessEffect()
    {
        Transform level = this.transform.Find("level" + levelIndex + "(Clone)");
        if (level != null)
        {
            // Unlike the other loops there is no break, so all names ball1 to ball9 are checked.
            // Effects cycle over five prefabs: ball 6 gets Finish_Effect_01 again.
            for (int i = 1; i < 10; i++)
            {
                Transform ball = level.Find("ball" + (i));
                if (ball != null)
                {
                    GameObject effect = Instantiate((GameObject)Resources.Load("Finish_Effect/Finish_Effect_0" + ((i-1) % 5+1)), ball);
                    effect.transform.SetParent(ball, false);
                }
            }
        }
    }

    public void startSuccess()
    {
        this.transform.Find("countdown").gameObject.SetActive(false);
        this.transform.Find("topBanner").gameObject.SetActive(true);
        needCountdown = false;
        if (GameData.Instance.GameStart)
        {
            showGameOverAd();
            GameData.Instance.GameStart = false;
            addSuccessEffect();

            // first is true when the cleared level equals the highest unlocked level, meaning this
            // is its first clear.
            bool first = false;
            if (GameData.Instance.Level == int.Parse(levelIndex))
            {
                first = true;
            }
            GameObject curCanvas = GameObject.Find("Canvas");
            // Levels ending in 9 (9, 19, …) and level 120 get the special result layer; level 120
            // clears needHand instead of setting it. All other levels get the normal success
            // layer.
            if (int.Parse(levelIndex) % 10 == 9)
            {
                Vector2 pos = new Vector2(0, 0);
                GameObject specialLayer = Instantiate(specialWillLayerPrefab, pos, Quaternion.identity);
                specialLayer.transform.SetParent(curCanvas.transform, false);
                SuccessWillSpecial success = specialLayer.GetComponent<SuccessWillSpecial>();
                success.setXP(first);
            if (GameData.Instance.Level == int.Parse(levelIndex))
            {
                GameData.Instance.needHand = true;
            }
            }
            else if (int.Parse(levelIndex) == 120)
            {
                Vector2 pos = new Vector2(0, 0);
                GameObject specialLayer = Instantiate(specialWillLayerPrefab, pos, Quaternion.identity);
                specialLayer.transform.SetParent(curCanvas.transform, false);
                SuccessWillSpecial success = specialLayer.GetComponent<SuccessWillSpecial>();
                success.setXP(first);
            if (GameData.Instance.Level == int.Parse(levelIndex))
            {
                GameData.Instance.needHand = false;
            }
            }
            else
            {
                Vector2 pos = new Vector2(0, 0);
                GameObject successLayer = Instantiate(successLayerPrefab, pos, Quaternion.identity);
                successLayer.transform.SetParent(curCanvas.transform, false);

                Success success = successLayer.GetComponent<Success>();
                success.setXP(first);
            }

            if (GameData.Instance.Voice == 1)
            {
                successVoice.Play();
            }

            if (mIsSpecial)
            {
                // The flag key uses level / 10; for example level 35 gives suffix 3. The flag is
                // set once, and a gift is granted only on that first clear while gifts remain.
                if (GameData.Instance.getInt(GameData.key_level_special + (int.Parse(levelIndex) / 10), 0) == 0)
                {
                    GameData.Instance.setInt(GameData.key_level_special + (int.Parse(levelIndex) / 10), 1);
                    if (GameData.Instance.UnlockSkin < giftScore2.Length)
                    {
                        startGift();
                    }
                }
            }
            else
            {
                if (GameData.Instance.Level == int.Parse(levelIndex))
                {
                    // A first clear of a level ending in 9 skips one number; for example 19
                    // advances Level to 21, while 21 advances to 22.
                    if (GameData.Instance.Level % 10 == 9)
                    {
                        GameData.Instance.Level = GameData.Instance.Level + 2;
                    }
                    else
                    {
                        GameData.Instance.Level = GameData.Instance.Level + 1;
                    }
                    startScore = GameData.Instance.Score;
                    // The 100 points are added only while gifts remain. refreshScore then animates
                    // the bar from the old score to the new one.
                    if (GameData.Instance.UnlockSkin < giftScore2.Length)
                    {
                        GameData.Instance.Score = GameData.Instance.Score + 100;
                        refreshScore = true;
                    }
                }
                else {
                    // On a replay startScore equals Score, so the bar is drawn once at the current
                    // value without animating.
                    startScore = GameData.Instance.Score;
                    updateGiftProgress();
                }
            }
        }
    }

    public void startGift()
    {
        // Shows the gift layer on the canvas and hides whichever result layer and GameLayer are
        // present, which includes this object.
        GameObject curCanvas = GameObject.Find("Canvas");
        Vector2 pos = new Vector2(0, 0);
        GameObject gift = Instantiate(giftLayerPrefab, pos, Quaternion.identity);
        gift.transform.SetParent(curCanvas.transform, false);
        if (curCanvas.transform.Find("successLayer(Clone)") != null)
        {
            curCanvas.transform.Find("successLayer(Clone)").gameObject.SetActive(false);
        }
        if (curCanvas.transform.Find("specialWillLayer(Clone)") != null)
        {
            curCanvas.transform.Find("specialWillLayer(Clone)").gameObject.SetActive(false);
        }
        if (curCanvas.transform.Find("GameLayer") != null)
        {
            curCanvas.transform.Find("GameLayer").gameObject.SetActive(false);
        }
    }

    public void updateGiftProgress()
    {
        Debug.Log("startScore:" + startScore + " GameData.Instance.Score:" + GameData.Instance.Score);
        // Each call draws the bar at startScore and then adds 2. Example: Score 600, startScore
        // 500, UnlockSkin 0 with a threshold of 700. The bar draws 500, 502, … 600 over 51 calls;
        // then startScore is 602 and the else branch stops the animation without a gift.
        if (startScore <= GameData.Instance.Score)
        {
            // With every gift unlocked, the bar measures against the last threshold and shows
            // UnlockSkin itself instead of the next gift number.
            if (GameData.Instance.UnlockSkin >= giftScore2.Length)
            {
                Text curGift = transform.Find("topBanner").Find("currentGift").GetComponent<Text>();
                curGift.text = string.Empty + (GameData.Instance.UnlockSkin);
                Slider levelScore = transform.Find("topBanner").Find("levelScore").GetComponent<Slider>();
                levelScore.value = (float)startScore / giftScore2[giftScore2.Length - 1];
                Text progress = transform.Find("topBanner").Find("progress").GetComponent<Text>();
                progress.text = startScore + "/" + giftScore2[giftScore2.Length - 1];
                startScore += 2;
            }
            else
            {
                Text curGift = transform.Find("topBanner").Find("currentGift").GetComponent<Text>();
                curGift.text = string.Empty + (GameData.Instance.UnlockSkin + 1);
                Slider levelScore = transform.Find("topBanner").Find("levelScore").GetComponent<Slider>();
                levelScore.value = (float)startScore / giftScore2[GameData.Instance.UnlockSkin];
                Text progress = transform.Find("topBanner").Find("progress").GetComponent<Text>();
                progress.text = startScore + "/" + giftScore2[GameData.Instance.UnlockSkin];
                startScore += 2;
            }
        }
        else
        {
            refreshScore = false;
            // Reaching the current threshold grants a gift. Score is zeroed unless this threshold
            // is the last entry in the table.
            if (GameData.Instance.Score >= giftScore2[GameData.Instance.UnlockSkin])
            {
                startGift();

                if (GameData.Instance.UnlockSkin + 1 < giftScore2.Length)
                {
                    GameData.Instance.Score = 0;
                }
            }
        }
    }

    public void playAudioBgm(string fileName)
    {
        // The name is recorded even when sound is off, so resumeAudioBgm can start the track
        // later.
        curAudioName = "Audio/level" + fileName;
        if (GameData.Instance.Voice == 1)
        {
            audioMgr = this.gameObject.GetComponent<AudioSource>();
            if (audioMgr == null)
            {
                // The AudioSource is added on first use; later calls reuse it. The clip loops
                // until stopAudioBgm.
                this.audioMgr = this.gameObject.AddComponent<AudioSource>(); //第一次使用组件时先add
            }

            audioClip = Resources.Load(curAudioName) as AudioClip;
            audioMgr.clip = audioClip;
            audioMgr.loop = true;
            audioMgr.Play();
        }
    }

    public void resumeAudioBgm()
    {
        if (!curAudioName.Equals(string.Empty))
        {
            // Recomputes the track from levelIndex, which gives the same file as curAudioName.
            playAudioBgm((int.Parse(levelIndex) % 11 + 1) + string.Empty);
        }
    }

    public void stopAudioBgm(){
        // audioMgr is null if no AudioSource was assigned and playAudioBgm never ran with sound
        // on.
        if (audioMgr != null)
        {
            audioMgr.Stop();
        }
       
    }

    public void showGameOverAd()
    {
        GameData.Instance.showInterstitial("6");
    }
}
