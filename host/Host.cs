/*
 * Runs the game as a text program: Run loads MainMenu, prints one screen line, then reads one
 * command a line until Application.quit is set or the input ends. Load empties GameObject.live,
 * builds the scene's objects in code, wires their fields and only then sends Awake by reflection.
 * Command asks Button for a pair of holder object and handler, refuses it unless the holder is
 * active in the hierarchy, then calls the handler and runs one Frame. Frame advances Time, sends
 * Update and swaps in any scene that was asked for during the frame. The static fields keep the
 * current scene's objects between calls, so Button and Show need Load to have run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Builds the scenes MainMenu and SampleScene in code, sends Awake
/// and Update, turns typed commands into button presses and prints what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>
    /// Name of the loaded scene; Button and Show branch on it, and Load leaves it as it was for an
    /// unknown name.
    /// </summary>
    public static string scene;
    static MainMenu menu;
    public static Shop shop;
    public static TutManager tutorial;

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Starts in MainMenu; one command a line until Application.Quit or the end of the input.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Reset so that a second Run after a quit reads input again; the tests call Run twice in a
        // row.
        Application.quit = false;
        Load("MainMenu");
        output.WriteLine(Show());
        string line;
        // The flag is tested before ReadLine, so the line after "quit" is never read: for input
        // "quit\nplay\n" only two lines are written, the first screen and the answer to quit.
        while (!Application.quit && (line = input.ReadLine()) != null)
        {
            output.WriteLine(Command(line));
        }
    }

    public static void Load(string name)
    {
        // An unknown name goes to Console, not to the run's writer, and the current scene stays
        // loaded.
        if (name != "MainMenu" && name != "SampleScene")
        {
            Console.WriteLine("There is no scene named " + name + ".");
            return;
        }
        // Old objects are dropped from the list, not marked destroyed, so Send and
        // FindGameObjectWithTag no longer reach them.
        GameObject.live.Clear();
        scene = name;
        if (name == "MainMenu")
        {
            menu = Add<MainMenu>("MainMenu", null);
        }
        else
        {
            BuildSampleScene();
        }
        // Awake comes after every field is wired, so each behaviour sees a complete scene.
        Send("Awake");
    }

    static void BuildSampleScene()
    {
        // Enemy i gets 10(i+1) hp, xp and heal, and i+1 money and damage: i = 0 gives 10 hp and 1
        // money, i = 17 gives 180 hp.
        GameObject[] prefabs = new GameObject[18];
        for (int i = 0; i < prefabs.Length; i++)
        {
            Enemy enemy = Add<Enemy>("Enemy" + i, null);
            enemy.gameObject.tag = "Enemy";
            enemy.maxHp = 10 * (i + 1);
            enemy.curHp = enemy.maxHp;
            enemy.ExpToGive = 10 * (i + 1);
            enemy.moneyToGive = i + 1;
            enemy.damageAmount = i + 1;
            enemy.heal = 10 * (i + 1);
            // The health bar is a child, so Instantiate clones it and points the clone's
            // healthBarFill at the cloned bar.
            enemy.healthBarFill = Add<Image>("HealthBar", enemy.transform);
            prefabs[i] = enemy.gameObject;
        }
        // Prefabs are assets, not part of the scene.
        GameObject.live.Clear();

        // AddComponent makes the RectTransform replace the object's transform, so children
        // parented to canvas hang under it.
        RectTransform canvas = new GameObject("Canvas").AddComponent<RectTransform>();
        GameManager game = Add<GameManager>("GameManager", null);
        // Three managers share one object; they all get Awake and Update through it.
        EnemyManager enemies = game.gameObject.AddComponent<EnemyManager>();
        AutoClickManager autoClick = game.gameObject.AddComponent<AutoClickManager>();

        game.maxXp = 100;
        game.autoClick = autoClick;
        game.levelText = Label("LevelText", canvas, "Level 0");
        game.moneyText = Label("MoneyText", canvas, "0");
        game.armourText = Label("ArmourText", canvas, "0x");
        game.XpBarFill = Add<Image>("XpBar", canvas);
        // An Image starts with fillAmount 1, so the xp bar has to be set empty.
        game.XpBarFill.fillAmount = 0;
        game.playerHealthBarFill = Add<Image>("HealthBar", canvas);
        game.lives = new[] { Make("Life1", canvas, true), Make("Life2", canvas, true), Make("Life3", canvas, true) };
        game.youLose = Make("YouLose", canvas, false);
        game.youWin = Make("YouWin", canvas, false);
        game.youWin.AddComponent<YouWin>();

        enemies.enemyPrefabs = prefabs;
        enemies.autoclick = autoClick;
        enemies.canvas = canvas;
        enemies.heartText = Label("HeartText", canvas, "x 0");
        autoClick.quantityText = Label("QuantityText", canvas, "0");
        // The one starting enemy is a clone of prefab 0, tagged Enemy, active and in live, placed
        // at half of the 1920x1080 screen.
        UnityEngine.Object.Instantiate(prefabs[0], new Vector3(960, 540, 0), Quaternion.identity, canvas);

        shop = Add<Shop>("Shop", canvas);
        // The panel starts hidden; buy commands use it as their holder, so they are refused until
        // "shop" shows it.
        shop.shopPanel = Make("ShopPanel", shop.transform, false);
        shop.autoClickPrice = autoClick;
        shop.costText = Label("CostText", shop.shopPanel.transform, "");
        shop.heartsCostText = Label("HeartsCostText", shop.shopPanel.transform, "");
        shop.dmgMultiText = Label("DmgMultiText", shop.shopPanel.transform, "");
        shop.heartsCostsText = Label("HeartsCostsText", shop.shopPanel.transform, "");
        shop.armourCostPrice = Label("ArmourCostPrice", shop.shopPanel.transform, "");

        tutorial = Add<TutManager>("Tutorial", canvas);
        // Only the first tutorial panel starts shown; "next" walks them in order.
        tutorial.tut01 = Make("tut01", tutorial.transform, true);
        tutorial.tut02 = Make("tut02", tutorial.transform, false);
        tutorial.tut03 = Make("tut03", tutorial.transform, false);
        tutorial.tut04 = Make("tut04", tutorial.transform, false);
        tutorial.tut05 = Make("tut05", tutorial.transform, false);
    }

    static GameObject Make(string name, Transform parent, bool active)
    {
        GameObject g = new GameObject(name);
        // Parent first, because activeInHierarchy also follows every ancestor.
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent, true).AddComponent<T>();
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Calls the named method, public or private, of each behaviour whose object is active in the
    /// hierarchy.
    /// </summary>
    static void Send(string message)
    {
        // A snapshot, because handlers can Instantiate (adding to live) or Destroy (removing from
        // live) during the pass; objects made during the pass get the message only on the next
        // pass.
        foreach (GameObject g in GameObject.live.ToList())
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
            {
                // Checked for each behaviour, so once an earlier behaviour destroys or hides the
                // object, its later behaviours are skipped; a destroyed object compares equal to
                // null.
                if (g != null && g.activeInHierarchy)
                {
                    // A type without the method yields null, and the call is skipped.
                    b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
                }
            }
        }
    }

    /// <summary>
    /// One frame of 1/60 s; a scene asked for with LoadScene replaces this one at its end.
    /// </summary>
    public static void Frame()
    {
        // A fixed step: 60 frames make exactly one second of game time.
        Time.deltaTime = 1 / 60f;
        Time.time += Time.deltaTime;
        Send("Update");
        string requested = SceneManager.requested;
        // Cleared before Load, so a LoadScene sent during the new scene's Awake is kept for the
        // next frame.
        SceneManager.requested = null;
        if (requested != null)
        {
            Load(requested);
        }
    }

    /// <summary>
    /// Presses the button that the word names, if the shown scene holds it, then runs one frame;
    /// "wait N" runs N seconds of frames. Returns what the screen shows.
    /// </summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so "  wait  3 " still parses; "wait 3" runs 180 frames, "wait
        // 0" or a negative count runs none.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int seconds))
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                Frame();
            }
            return Show();
        }
        (GameObject shown, Action press) = words.Length == 1 ? Button(words[0]) : default;
        // A null holder covers unknown words and a missing or destroyed enemy; a hidden holder,
        // such as the shop panel before "shop", refuses too.
        if (shown == null || !shown.activeInHierarchy)
        {
            return "There is no button '" + line + "' here.";
        }
        // The press is followed by one frame, so its effects and one Update show in the returned
        // line.
        press();
        Frame();
        return Show();
    }

    /// <summary>
    /// The object that holds the button that the word names, and its handler.
    /// </summary>
    static (GameObject, Action) Button(string word)
    {
        if (scene == "MainMenu")
        {
            return word == "play" ? (menu.gameObject, menu.Play) : word == "quit" ? (menu.gameObject, menu.QuitGame) : default;
        }
        AutoClickManager autoClick = GameManager.instance.autoClick;
        GameObject[] panels = Panels();
        Action[] closes = { tutorial.OnClose01, tutorial.OnClose02, tutorial.OnClose03, tutorial.OnClose04, tutorial.OnClose05 };
        // -1 when every panel is hidden, which makes "next" unavailable.
        int shownPanel = Array.FindIndex(panels, p => p.activeInHierarchy);
        // Looked up at each call and captured by the click handler.
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        switch (word)
        {
            case "click": return (enemy, () => enemy.GetComponent<Enemy>().Damage());
            case "shop": return (shop.gameObject, shop.OnClicck);
            case "close": return (shop.shopPanel, shop.OnClose);
            case "auto": return (shop.shopPanel, autoClick.OnBuyAutoClicker);
            case "damage": return (shop.shopPanel, autoClick.OnBuyDamageIncrease);
            case "armour": return (shop.shopPanel, autoClick.OnBuyArmour);
            case "hearts": return (shop.shopPanel, autoClick.OnConvertHearts);
            case "next": return shownPanel < 0 ? default : (panels[shownPanel], closes[shownPanel]);
            // YouWin is hidden until a win, so "menu" is refused before then.
            case "menu": return (GameManager.instance.youWin, GameManager.instance.youWin.GetComponent<YouWin>().BackToMainMenu);
        }
        return default;
    }

    static GameObject[] Panels()
    {
        return new[] { tutorial.tut01, tutorial.tut02, tutorial.tut03, tutorial.tut04, tutorial.tut05 };
    }

    static string Fill(Image bar)
    {
        // At most two decimals, trailing zeros dropped: 0.9 gives "0.9", 1 gives "1", 0.333 gives
        // "0.33".
        return bar.fillAmount.ToString("0.##");
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public static string Show()
    {
        if (scene == "MainMenu")
        {
            return "MainMenu: play, quit";
        }
        GameManager game = GameManager.instance;
        Enemy enemy = EnemyManager.instance.curEnemy;
        // Null once all panels are hidden, which shows as "done".
        GameObject panel = Panels().FirstOrDefault(p => p.activeInHierarchy);
        string screen = "SampleScene: " + game.levelText.text + " | money " + game.moneyText.text + " | hearts " + EnemyManager.instance.heartText.text
            + " | armour " + game.armourText.text + " | clickers " + game.autoClick.quantityText.text
            + " | xp " + Fill(game.XpBarFill) + " | health " + Fill(game.playerHealthBarFill)
            + " | enemy " + (enemy == null ? "none" : enemy.gameObject.name + " " + Fill(enemy.healthBarFill))
            + " | lives " + game.lives.Count(l => l.activeSelf) + " | tutorial " + (panel == null ? "done" : panel.name);
        // The prices are shown only while the shop panel is visible.
        if (shop.shopPanel.activeInHierarchy)
        {
            screen += " | shop: " + shop.costText.text + ", " + shop.heartsCostText.text + ", " + shop.dmgMultiText.text + ", "
                + shop.heartsCostsText.text + ", " + shop.armourCostPrice.text;
        }
        if (game.youWin.activeInHierarchy)
        {
            screen += " | YOU WIN";
        }
        if (game.youLose.activeInHierarchy)
        {
            screen += " | YOU LOSE";
        }
        return screen;
    }
}
