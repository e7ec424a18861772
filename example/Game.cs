/*
 * Drives the game as a host loop: each of the two scene builders creates its objects and fills
 * their components' fields, and Game moves time only in 0.02 s frames through Engine.Step. Run
 * turns a text command into one of seven actions: a key press or release, a UI click, a landing, a
 * trigger pass, a wait or a printout. Each key, click, landing or pass ends with one frame. A
 * builder runs at the end of a frame and raises loaded. Frame then steps five more frames, so the
 * new scene gets its Start and first updates.
 */
using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 引擎的一方：两个场景的物体与数值，逐帧推进，按键、点击与碰撞
/// </summary>
public static class Game
{
    /// <summary>
    /// 一帧的时长
    /// </summary>
    public const float Frame_Time = 0.02f;
    /// <summary>
    /// 当前场景名
    /// </summary>
    public static string Scene;
    static bool loaded;

    /// <summary>
    /// Runs before any Game member is used, so both builders exist before Load calls
    /// SceneManager.LoadScene, which throws on a name with no builder.
    /// </summary>
    static Game()
    {
        Engine.RegisterScene("Start", Build_Start);
        Engine.RegisterScene("Game_BangBang", Build_Game);
    }

    /// <summary>
    /// 加载场景，再走0.1秒，让新场景先开始
    /// </summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame();
    }

    public static void Frame()
    {
        Engine.Step(Frame_Time);
        if (loaded)
        {
            // Cleared before Wait, whose frames come back through Frame; if it were left set, each
            // of those frames would start another wait.
            loaded = false;
            Wait(0.1f);
        }
    }

    public static void Wait(float seconds)
    {
        // Only whole frames are stepped: seconds over 0.02, rounded, so 0.5 s is 25 frames and 0.1
        // s is 5; zero or a negative time steps nothing.
        for (int i = 0; i < Math.Round(seconds / Frame_Time); i++) Frame();
    }

    /// <summary>
    /// UI按钮：这一帧指针在UI上，物体收到按钮的方法
    /// </summary>
    public static void Click(string name, string method)
    {
        // While this is up, EventSystem.IsPointerOverGameObject answers true for the frame. The
        // message is delivered before the frame, and an inactive target is skipped, since Find
        // does not see it.
        Engine.PointerOverUI = true;
        GameObject.Find(name)?.SendMessage(method);
        Frame();
        Engine.PointerOverUI = false;
    }

    /// <summary>
    /// 落地或碰到：人物停在物体的位置，收到碰撞
    /// </summary>
    public static void Land(string name)
    {
        var player = GameObject.Find("Player");
        var other = GameObject.Find(name);
        // Zeroed before the collision is sent, so any later speed was set in response to it. A
        // missing or inactive object makes Land throw.
        player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        player.transform.position = other.transform.position;
        player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
        Frame();
    }

    /// <summary>
    /// 人物进入物体的触发器
    /// </summary>
    public static void Pass(string name)
    {
        // Here the other object gets the message, with the player's collider as argument, the
        // reverse of Land.
        GameObject.Find(name).SendMessage("OnTriggerEnter2D", GameObject.Find("Player").GetComponent<Collider2D>());
        Frame();
    }

    /// <summary>
    /// 读入的一条命令
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        // Only a click of three or more words takes its last word as the method: 'click BG
        // OnPointerClick_Play' gives name BG and that method. 'click BG' keeps method null and
        // ends as 'No command'.
        string command = words.FirstOrDefault(), method = command == "click" && words.Count > 2 ? words[^1] : null;
        if (command == null) return;
        // name is null for a one-word command. A wait with no valid number, a land or pass with no
        // name, and any unknown word all reach the last branch.
        string name = words.Count > 1 ? string.Join(" ", words.Skip(1).SkipLast(method == null ? 0 : 1)) : null;
        // show searches all objects, inactive ones too, while the other commands need an active
        // one from Find. wait skips the check, since its word is a number.
        if (name != null && command != "wait" && (command == "show" ? Engine.Objects.All(g => g.name != name) : GameObject.Find(name) == null))
        {
            Console.WriteLine("No object " + name);
        }
        else if (method != null) Click(name, method);
        else if (command == "press") { Engine.Press(KeyCode.Space); Frame(); }
        else if (command == "release") { Engine.Release(KeyCode.Space); Frame(); }
        else if (command == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
        else if (command == "land" && name != null) Land(name);
        else if (command == "pass" && name != null) Pass(name);
        else if (command == "show") Show(name);
        else Console.WriteLine("No command " + line);
    }

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine(string.Join(" ", Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.name)));
            return;
        }
        // Inactive objects count, and the first of several equal names wins.
        var shown = Engine.Objects.First(g => g.name == name);
        Console.WriteLine($"{Scene} timeScale {Time.timeScale}");
        Console.WriteLine($"{name} active {shown.activeInHierarchy} position {Show(shown.transform.position)}");
        if (shown.GetComponent<Text>() is Text text) Console.WriteLine("Text " + text.text);
        if (shown.GetComponent<Image>() is Image image)
            Console.WriteLine($"Image {image.sprite?.name} fill {image.fillAmount:0.###} color ({image.color.r:0.##}, {image.color.g:0.##}, {image.color.b:0.##}, {image.color.a:0.##})");
        if (shown.GetComponent<AudioListener>() is AudioListener listener) Console.WriteLine("listener enabled " + listener.enabled);
        if (shown.GetComponent<Rigidbody2D>() is Rigidbody2D body) Console.WriteLine("velocity " + Show(body.velocity));
        if (shown.GetComponent<SkeletonAnimation>() is SkeletonAnimation skeleton) Console.WriteLine("animation " + skeleton.state.GetCurrent(0));
    }

    static string Show(Vector3 v) => $"({v.x:0.###}, {v.y:0.###}, {v.z:0.###})";

    /// <summary>
    /// 大厅：徽章、进度、角色图片、礼物页面
    /// </summary>
    static void Build_Start()
    {
        Scene = "Start";
        // Fields are set after AddComponent, yet Awake still sees them, because Engine.Load sends
        // no Awake until the builder returns.
        loaded = true;
        var BG = new GameObject("BG");
        var home = BG.AddComponent<Home_Button>();
        home.smollbadge = Add<Image>("smollbadge");
        home.Show_Image = Add<Image>("Show_Image");
        home.Home_Image = Add<Image>("Home_Image");
        home.Images_smollbadge = Sprites("徽章", 6);
        home.Image_Show = Sprites("角色", 27);
        home.Image_home = Add<Image>("Image_home");
        home.Text_home = Add<Text>("Text_home");
        home.Honour_number = new[] { 10, 30, 60, 100, 150, 200 };
        var gift = BG.AddComponent<Gift_Button>();
        gift.Gift_UI = new GameObject("Gift_UI");
        gift.Get_Button = Add<Image>("Get_Button", gift.Gift_UI);
        gift.Get_Button_Text = Add<Text>("Get_Button_Text", gift.Gift_UI);
        gift.Get_Button_Text.text = "领 取";
        // An inactive Gift_UI hides its children Get_Button and Get_Button_Text from Find until
        // the page opens.
        gift.Gift_UI.SetActive(false);
        Add<EventSystem>("EventSystem");
    }

    /// <summary>
    /// 游戏：摄像机、人物、仙人掌、背景、云、小鸟、暂停与结束页面
    /// </summary>
    static void Build_Game()
    {
        Scene = "Game_BangBang";
        loaded = true;
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow_BangBang>();
        var screen = camera.AddComponent<ScreenInit_BangBang>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioSource>();
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SkeletonAnimation>();
        player.AddComponent<Player_BangBang>();
        player.AddComponent<Collider2D>();
        // All four cacti share a position and only 仙人掌1 starts active. Each cactus's OBJ is the
        // same array of 仙人掌2 to 仙人掌4, without 仙人掌1.
        var cacti = new[] { Cactus("仙人掌2"), Cactus("仙人掌3"), Cactus("仙人掌4") };
        foreach (var cactus in cacti.Append(Cactus("仙人掌1")))
        {
            cactus.transform.position = new Vector3(0, -2, 0);
            cactus.GetComponent<Cactus_Create_BangBang>().OBJ = cacti;
            cactus.SetActive(cactus.name == "仙人掌1");
        }
        // Tagged Pipe rather than Pipeblank; the tests land on it to end the run.
        new GameObject("Ground") { tag = "Pipe" }.transform.position = new Vector3(0, -5, 0);
        var background = Add<BG_Create_BangBang>("Background");
        // 背景 starts inactive with its BG pointing at itself, and Background's BG points at 背景.
        background.BG = Add<BG_Create_BangBang>("背景").gameObject;
        background.BG.GetComponent<BG_Create_BangBang>().BG = background.BG;
        background.BG.SetActive(false);
        Add<Move>("云").transform.position = new Vector3(3, 5, 0);
        var bird = Add<Bird_Audio>("小鸟");
        bird.transform.position = new Vector3(4, 3, 0);
        bird.BirdAudioClip = new AudioClip { name = "小鸟音效" };
        bird.time = 3;
        bird.gameObject.AddComponent<AudioSource>();
        var pause = Add<Pause_Button>("Canvas");
        pause.Pause_UI = new GameObject("Pause_UI");
        pause.Pause_UI.SetActive(false);
        pause.Anim321 = new GameObject("Anim321") { tag = "Timer321" };
        pause.Anim321.SetActive(false);
        screen.Score_Text = Add<Text>("Score");
        screen.Score_Text.text = "0";
        screen.Die_UI = new GameObject("Die_UI");
        // The countdown uses Die_UI's own Image, whose fillAmount the tests watch.
        screen.Die_UI.AddComponent<Await_timer>().Image = screen.Die_UI.AddComponent<Image>();
        screen.Die_UI.SetActive(false);
        screen.Jump_AudioClip = new AudioClip { name = "跳跃音效" };
        screen.Scoreadd_AudioClip = new AudioClip { name = "得分音效" };
        Add<EventSystem>("EventSystem");
    }

    static GameObject Cactus(string name)
    {
        var cactus = new GameObject(name) { tag = "Pipeblank" };
        cactus.AddComponent<Cactus_Create_BangBang>();
        return cactus;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Numbers start at 1: Sprites("徽章", 6) gives 徽章1 to 徽章6.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
}
