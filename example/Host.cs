// The host's part of the game, which Unity does in the real build: it builds scene 0 (the splash),
// scene 1 (Canvas with homeBg, GameLayer and clickNode), the prefabs and the Resources assets under the
// names the scripts look up, with blank placeholders for art, sound and level content; then it loads
// scene 0, runs frames and turns typed commands into taps on the scripts' public handlers.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Frame length in seconds; "wait 1" runs Math.Round(1 / 0.05) = 20 frames, and each tap is
    /// followed by one frame of this length.
    /// </summary>
    public const float Step = 0.05f;

    /// <summary>
    /// Build must come first, because LoadScene(0) calls the scene builder that Build registers;
    /// after that, frames run only through typed commands until input ends.
    /// </summary>
    public static void Main()
    {
        Build();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null) Do(line);
    }

    // show [PATH] | tap PATH method | wait SECONDS
    public static void Do(string line)
    {
        // Dropping empty entries lets repeated spaces pass, and a blank line yields no words and
        // does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Parsing with the invariant culture reads "0.5" the same under every locale; a wait with
        // an unparsable or missing number falls through to "unknown command".
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The count is rounded, so "wait 0.02" gives Math.Round(0.4) = 0 frames and a negative
            // time runs none.
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) SceneManager.RunFrame(Step);
        }
        else if (words[0] == "show" && words.Length <= 2)
        {
            // With no path, every active scene root is printed; with a path, the one-element array
            // holds Find's result, which is null when any segment fails to match.
            GameObject[] shown = words.Length == 1 ? SceneManager.GetRootGameObjects().Where(g => g.activeSelf).ToArray() : new[] { Find(words[1]) };
            if (shown[0] == null) Console.WriteLine("no object " + words[1]);
            else foreach (GameObject g in shown) Show(g.transform, string.Empty);
        }
        else if (words[0] == "tap" && words.Length == 3)
        {
            GameObject target = Find(words[1]);
            // Takes the first script on the target whose type has a public parameterless method of
            // that name; handler is null only when target is null, otherwise its method part is
            // null when no script matches.
            var handler = target?.GetComponents<MonoBehaviour>().Select(s => (script: s, method: s.GetType().GetMethod(words[2], Type.EmptyTypes))).FirstOrDefault(h => h.method != null);
            if (target == null) Console.WriteLine("no object " + words[1]);
            else if (handler?.method == null) Console.WriteLine("no handler " + words[2] + " on " + words[1]);
            else
            {
                handler.Value.method.Invoke(handler.Value.script, null);
                // One frame right after the call lets objects the handler switched on get their
                // Start and Update, and lets objects it destroyed leave the hierarchy before the
                // next command.
                SceneManager.RunFrame(Step);
            }
        }
        else Console.WriteLine("unknown command: " + line);
    }

    // Names from a scene root joined by '/'; "name[k]" is the k-th active child of that name.
    public static GameObject Find(string path)
    {
        // The search starts at the scene roots; each later segment searches the children of the
        // previous match, including inactive ones, which the activeSelf filter then drops.
        Transform[] level = SceneManager.GetRootGameObjects().Select(g => g.transform).ToArray();
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            // The lazy name group leaves an optional trailing "[digits]" to the index group, so
            // "ball[2]" gives name "ball" and k = 2, while "ball" matches whole with k = 1; the
            // pattern matches every string.
            Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
            int k = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1;
            // Only active objects count, so an inactive object cannot be reached by path; "[0]"
            // skips -1, which Skip treats as 0, giving the same result as "[1]".
            found = level.Where(t => t.gameObject.activeSelf && t.gameObject.name == m.Groups[1].Value).Skip(k - 1).FirstOrDefault();
            if (found == null) return null;
            level = Enumerable.Range(0, found.childCount).Select(found.GetChild).ToArray();
        }
        return found.gameObject;
    }

    /// <summary>
    /// Prints the name, then the Text content in quotes and the Slider value to two decimals when
    /// present (e.g. "levelScore 0.50"), recursing into active children with two more spaces of
    /// indent per level.
    /// </summary>
    private static void Show(Transform t, string indent)
    {
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        Console.WriteLine(indent + t.gameObject.name + (text != null ? " \"" + text.text + "\"" : string.Empty)
            + (slider != null ? " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty));
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// The active flag is set before parenting, and SetParent is passed false for
    /// worldPositionStays.
    /// </summary>
    private static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Build runs before LoadScene(0), which clears the root list, so the templates made here are
    /// not scene roots: they get no Start or Update and are reached only through the fields and
    /// Resources paths that hold them.
    /// </summary>
    public static void Build()
    {
        // Each prompt index 1 to 6 is registered under two paths, "Ui/levelprompt_k" and
        // "Ui/levelprompt_k_k".
        for (int k = 1; k <= 6; k++)
        {
            Resources.Register("Ui/levelprompt_" + k, new Sprite { name = "levelprompt_" + k });
            Resources.Register("Ui/levelprompt_" + k + "_" + k, new Sprite { name = "levelprompt_" + k + "_" + k });
        }
        Resources.Register("Ui/ui_frame", new Sprite { name = "ui_frame" });
        // Skins and ball sprites cover indices 0 to 16; every ball sprite has a 100 by 100 texture
        // rect.
        for (int k = 0; k <= 16; k++)
        {
            Resources.Register("Skin/skin" + k, Node("skin" + k));
            Resources.Register("Ball/ball" + k, new Sprite { name = "ball" + k, textureRect = new Rect { width = 100, height = 100 } });
        }
        for (int k = 1; k <= 11; k++) Resources.Register("Audio/level" + k, new AudioClip { name = "level" + k });
        for (int k = 1; k <= 5; k++) Resources.Register("Finish_Effect/Finish_Effect_0" + k, Node("Finish_Effect_0" + k));
        // Levels 1 to 120 are each built once here by Level(n) and registered as "Prefabs/levelN".
        for (int n = 1; n <= 120; n++) Resources.Register("Prefabs/level" + n, Level(n));

        GameObject ballLayer = Node("ballLayer");
        GameObject willComing = Node("willComingLayer");
        willComing.AddComponent<WillComing>();
        GameObject specStart = Node("specStartLayer");
        specStart.AddComponent<SpecDialog>();

        GameObject levelItem = Node("levelItem");
        levelItem.AddComponent<Image>();
        // The level item template keeps a reference to the will-coming template, and its levelIcon
        // child gets its own Image.
        levelItem.AddComponent<LevelItem>().willComingPrefab = willComing;
        Label("levelNum", levelItem);
        foreach (string child in new[] { "complete", "levelIcon", "lock", "lock2" }) Node(child, levelItem);
        levelItem.transform.Find("levelIcon").gameObject.AddComponent<Image>();

        GameObject specItem = Node("levelSpecItem");
        LevelSpecItem spec = specItem.AddComponent<LevelSpecItem>();
        spec.specialDialogPrefab = specStart;
        spec.willComingPrefab = willComing;
        Label("levelNum", specItem);
        // All children of the special item are active except "hand", which starts inactive.
        foreach (string child in new[] { "hand", "lock2", "video", "levelIcon", "complete", "reward" }) Node(child, specItem, child != "hand");

        GameObject split = Node("split");
        Label("title", split, "世界1");

        GameObject levelList = Node("levelList");
        // The level list holds the ball layer, level item, split and special item templates, plus
        // a top banner with a Slider and three labels.
        LevelContent content = levelList.AddComponent<LevelContent>();
        content.ballLayerPrefab = ballLayer;
        content.levelPrefab = levelItem;
        content.splitPrefab = split;
        content.levelSpecPrefab = specItem;
        GameObject banner = Node("topBanner", levelList);
        banner.AddComponent<LevelTopBanner>();
        Node("levelScore", banner).AddComponent<Slider>();
        foreach (string child in new[] { "progress", "progressTitle", "currentGift" }) Label(child, banner);

        GameObject pauseLayer = Node("pauseLayer");
        Pause pause = pauseLayer.AddComponent<Pause>();
        // Each voice source is a separate AudioSource component on the same layer object, so the
        // on and off sounds can be played independently.
        pause.voiceAudioOn = pauseLayer.AddComponent<AudioSource>();
        pause.voiceAudioOff = pauseLayer.AddComponent<AudioSource>();
        pause.levelLayerPrefab = levelList;
        GameObject settingLayer = Node("settingLayer");
        Setting setting = settingLayer.AddComponent<Setting>();
        setting.voiceAudioOn = settingLayer.AddComponent<AudioSource>();
        setting.voiceAudioOff = settingLayer.AddComponent<AudioSource>();
        // The pause and setting layers get identical voiceBg subtrees, each with voiceClose and
        // voiceOn children.
        foreach (GameObject layer in new[] { pauseLayer, settingLayer })
        {
            GameObject voiceBg = Node("voiceBg", layer);
            Node("voiceClose", voiceBg);
            Node("voiceOn", voiceBg);
        }

        GameObject successLayer = Node("successLayer");
        Success success = successLayer.AddComponent<Success>();
        success.levelLayerPrefab = levelList;
        success.ballLayerPrefab = ballLayer;
        Node("xp", successLayer);
        GameObject specialWillLayer = Node("specialWillLayer");
        SuccessWillSpecial specialWill = specialWillLayer.AddComponent<SuccessWillSpecial>();
        specialWill.levelLayerPrefab = levelList;
        specialWill.ballLayerPrefab = ballLayer;
        Node("xp", specialWillLayer);
        GameObject failLayer = Node("failLayer");
        failLayer.AddComponent<Fail>().levelLayerPrefab = levelList;

        GameObject giftLayer = Node("giftLayer");
        GiftLayer gift = giftLayer.AddComponent<GiftLayer>();
        gift.enterAudio = giftLayer.AddComponent<AudioSource>();
        gift.openAudio = giftLayer.AddComponent<AudioSource>();
        gift.giftAudio = giftLayer.AddComponent<AudioSource>();
        Node("Box_Effect_01", giftLayer);
        // Box_Effect_02 starts inactive and holds an Animator on its child box_ani_02, while
        // Box_Effect_01 starts active.
        Node("box_ani_02", Node("Box_Effect_02", giftLayer, false)).AddComponent<Animator>();
        Node("clickTitle", giftLayer);
        Node("click", giftLayer);
        // The result subtree (setAfter, setNow, giftName, giftIcon) starts inactive.
        GameObject wrapResult = Node("wrapResult", giftLayer, false);
        Node("setAfter", wrapResult);
        Node("setNow", wrapResult);
        Label("giftName", wrapResult);
        GameObject giftIcon = Node("giftIcon", wrapResult);
        giftIcon.AddComponent<Image>();
        giftIcon.AddComponent<RectTransform>();

        GameObject prompt = Node("prompt");
        prompt.AddComponent<Image>();

        // A scene builder runs on every LoadScene of its index, so reloading a scene makes fresh
        // roots while the templates above stay shared.
        SceneManager.AddScene(0, () =>
        {
            GameObject splash = Node("Splash");
            splash.AddComponent<Splash>();
            return new[] { splash };
        });
        SceneManager.AddScene(1, () =>
        {
            GameObject canvas = Node("Canvas");
            Home home = Node("homeBg", canvas).AddComponent<Home>();
            home.levelListPrefab = levelList;
            home.settingPrefab = settingLayer;
            GameObject sounds = Node("sounds", canvas);
            // GameLayer starts inactive, so RunFrame gives GameControl no Start or Update until
            // something activates it; its sounds live on the separate "sounds" node.
            GameObject gameLayer = Node("GameLayer", canvas, false);
            GameControl game = gameLayer.AddComponent<GameControl>();
            game.beatVoice = sounds.AddComponent<AudioSource>();
            game.failVoice = sounds.AddComponent<AudioSource>();
            game.successVoice = sounds.AddComponent<AudioSource>();
            game.giftLayerPrefab = giftLayer;
            game.specialWillLayerPrefab = specialWillLayer;
            game.successLayerPrefab = successLayer;
            game.promptPrefab = prompt;
            game.failLayerPrefab = failLayer;
            game.pausePrefab = pauseLayer;
            Label("level", gameLayer);
            GameObject topBanner = Node("topBanner", gameLayer);
            Label("currentGift", topBanner);
            Node("levelScore", topBanner).AddComponent<Slider>();
            Label("progress", topBanner);
            // The countdown node starts inactive and holds the "count" label.
            Label("count", Node("countdown", gameLayer, false));
            Node("promptBg", gameLayer);
            ClickNode clickNode = Node("clickNode", canvas).AddComponent<ClickNode>();
            clickNode.selectAudio = clickNode.gameObject.AddComponent<AudioSource>();
            clickNode.closeAudio = clickNode.gameObject.AddComponent<AudioSource>();
            return new[] { canvas };
        });
    }

    // A placeholder level: balls that wait for a tap, each naming its track, and in even levels a ball
    // that runs by itself.
    private static GameObject Level(int n)
    {
        GameObject level = Node("level" + n);
        // The ball count is n % 3 + 2, from 2 to 4; for example level 5 gets 5 % 3 + 2 = 4 balls.
        int balls = n % 3 + 2;
        for (int i = 1; i <= balls; i++)
        {
            GameObject ball = Node("ball" + i, level, false);
            // Labels count down, so with 4 balls ball1 shows "4" and ball4 shows "1".
            Label("num", ball, string.Empty + (balls + 1 - i));
            // With autoPlay off, the path does not play at Start and waits for a DOPlay call; each
            // ball and its "game" node start inactive.
            ball.AddComponent<DOTweenPath>().autoPlay = false;
            ball.AddComponent<Rigidbody2D>();
            Node("game" + i, level, false);
            // Each "start" node is active but its "effect" child starts inactive.
            Node("effect", Node("start" + i, level), false);
        }
        if (n % 2 == 0)
        {
            // The automatic ball is active and keeps the default autoPlay, so it plays from its
            // first Start.
            GameObject auto = Node("ballAuto1", level);
            auto.AddComponent<DOTweenPath>();
            auto.AddComponent<Rigidbody2D>();
        }
        return level;
    }
}
