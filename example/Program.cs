// The start: a console program that does the host's part for the game's scripts. It builds
// MainScene and GameScene in code (the scenes themselves are engine data), with blank placeholder
// sprites and made-up parts, runs frames, and takes commands from standard input: a button's name
// or path presses it, "wait N" lets N seconds pass. After each command it prints what is on screen:
// each active Text, and each active Image's sprite name in brackets. Input ends the run, and so
// does the Exit button.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each command is echoed after "&gt; ", so a transcript shows what was typed next to what
    /// followed.
    /// </summary>
    public static void Main()
    {
        // The scene is built, woken and started inside the frame that Start runs, so only after
        // this call is there anything to print.
        Start("MainScene");
        Console.WriteLine(string.Join("\n", Screen()));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // The number after "wait " is read with the invariant culture, so "0.5" works under
            // any locale. Run rounds to whole frames of 0.125 s: "wait 1" runs 8 frames, "wait
            // 0.1" one, "wait 0.05" none.
            if (line.StartsWith("wait ")) Engine.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            else if (Press(line) is string error) Console.WriteLine(error);
            // Once a command has set Engine.quit, nothing more is printed and the loop ends.
            if (!Engine.quit) Console.WriteLine(string.Join("\n", Screen()));
        }
    }

    /// <summary>Registers the scenes, loads one and runs its first frame.</summary>
    public static void Start(string scene)
    {
        // A builder runs each time its scene is loaded, so a reload makes fresh objects;
        // registering again only replaces the entry.
        Engine.AddScene("MainScene", BuildMainScene);
        Engine.AddScene("GameScene", BuildGameScene);
        // LoadScene only records the name. The old roots are destroyed and the new scene is built
        // and woken inside the next Frame, which is the very next call.
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Presses the active button at this name or path, then runs a frame; says why not.</summary>
    public static string Press(string path)
    {
        // This answer stands when nothing matches. A hidden match replaces it and the search goes
        // on, so a later visible match still wins. In GameScene "Exit" matches the exits of the
        // State, Status and Customize panels, and the first one that is showing gets pressed.
        string error = "No button " + path;
        foreach (GameObject go in Engine.objects)
        {
            // Only objects with a Button or Toggle count; a Text or Image of the same name is
            // passed over.
            if (go.GetComponent<Selectable>() == null || !Matches(go, path)) continue;
            if (!go.activeInHierarchy)
            {
                error = path + " is hidden";
                continue;
            }
            // The button becomes the current selection before its listeners run, so a listener
            // that asks the event system what was pressed gets this object.
            EventSystem.current.SetSelectedGameObject(go);
            go.GetComponent<Selectable>().Press();
            // The frame lets the press take effect before the screen is printed. A scene change
            // the listener asked for happens here, as do Start calls for new behaviours and
            // destroys that are due.
            Engine.Frame();
            // Null tells Main the press went through; a string is printed as the reason it did
            // not.
            return null;
        }
        return error;
    }

    /// <summary>The first object whose path (names from the root, joined by '/') ends with this one.</summary>
    public static GameObject Find(string path)
    {
        // Objects are searched in creation order, so with a repeated name the oldest match is
        // returned, whether active or not; null when none matches.
        foreach (GameObject go in Engine.objects)
            if (Matches(go, path)) return go;
        return null;
    }

    /// <summary>
    /// The leading slash makes a match begin at a whole name. "Chest" matches "Canvas/Random
    /// Box/Chest" but not "Close Chest", and "Luck Slot/Upgrade" picks out one of the four Upgrade
    /// buttons.
    /// </summary>
    static bool Matches(GameObject go, string path) => ("/" + PathOf(go)).EndsWith("/" + path);

    /// <summary>
    /// Walks up through the parents, so a root's path is its bare name and the disk button's is
    /// "Canvas/HUD/Disk".
    /// </summary>
    static string PathOf(GameObject go) =>
        go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>
    /// Lists in creation order, skipping anything hidden directly or through a parent.
    /// </summary>
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (GameObject go in Engine.objects)
        {
            if (!go.activeInHierarchy) continue;
            // Empty texts are left out, and line breaks become " | " so each object takes one
            // printed line. A CPU's label with nothing saved reads "CPU 1 x 0 | Cost : 10 | Per
            // Click : 2".
            if (go.GetComponent<Text>() is Text text && text.text != "") lines.Add(text.text.Replace("\n", " | "));
            // Images without a sprite, such as the ones Clickable puts behind buttons, print
            // nothing.
            if (go.GetComponent<Image>() is Image image && image.sprite != null) lines.Add("[" + image.sprite.name + "]");
        }
        return lines;
    }

    /// <summary>
    /// Collects the panels of the scene being built, plus Close Chest, so that all of them can be
    /// hidden in one pass after waking.
    /// </summary>
    static readonly List<GameObject> panels = new List<GameObject>();

    /// <summary>
    /// A null parent makes a root. While a scene is being built, parenting and activation send no
    /// messages; behaviours are woken afterwards by Engine.Wake.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    // Panels wake with the scene, so every part loads its saved count, and are hidden before the first frame.
    static GameObject Panel(string name, GameObject parent)
    {
        panels.Add(Obj(name, parent));
        return panels[panels.Count - 1];
    }

    /// <summary>
    /// The component goes on a new child object of that name, and the component, not the object, is
    /// returned.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, Sprite sprite = null)
    {
        var image = Add<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// The size is fixed at 100 by 100; only the name matters, as Screen prints it in brackets.
    /// </summary>
    static Sprite Blank(string name) => new Sprite(name, 100f, 100f);

    // Makes the object a button (or toggle) with an Image and a caption of its name.
    static T Clickable<T>(GameObject go, UnityAction click = null) where T : Selectable
    {
        // An object that already has an Image, such as a choice picture, keeps it and its sprite;
        // others get an empty one, which Screen leaves out.
        if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
        var selectable = go.AddComponent<T>();
        // The listener can only be wired through Button, so toggles are made without one, as the
        // Shield toggle is.
        if (click != null) (selectable as Button).onClick.AddListener(click);
        // The caption repeats the object's name, so the name shown on screen is the one to type to
        // press it.
        Label("Caption", go, go.name);
        return selectable;
    }

    /// <summary>
    /// Returns the object rather than the Button, since the fields that take buttons hold
    /// GameObjects.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, UnityAction click) => Clickable<Button>(Obj(name, parent), click).gameObject;

    static void BuildMainScene()
    {
        // The menu is one root canvas whose MainUI serves both buttons. Load wakes it after this
        // builder returns.
        var canvas = Obj("Canvas", null);
        var ui = canvas.AddComponent<MainUI>();
        Label("Title", canvas, "Main Menu");
        Btn("Start", canvas, ui.StartButton);
        Btn("Exit", canvas, ui.ExitButton);
    }

    static void BuildGameScene()
    {
        var canvas = Obj("Canvas", null);
        var managers = Obj("Managers", canvas);
        // The managers share one object, the first child of Canvas. When the scene wakes, their
        // Awake and OnEnable run in the order they are added here, before any behaviour under HUD
        // or the panels. DataManager comes first, so it has read the time since the last play
        // before anything else wakes.
        var data = managers.AddComponent<DataManager>();
        var status = managers.AddComponent<StatusManager>();
        var shop = managers.AddComponent<ShopManager>();
        var floating = managers.AddComponent<FloatingText>();
        var looks = managers.AddComponent<CustomizeDataManager>();
        var box = managers.AddComponent<RandomBox>();
        var iap = managers.AddComponent<IAPManager>();
        var ui = managers.AddComponent<UIManager>();

        var hud = Obj("HUD", canvas);
        ui.coinDisplayer = Label("Coin", hud);
        ui.cpcDisplayer = Label("Per Click", hud);
        ui.cpsDisplayer = Label("Per Sec", hud);
        // The computer button calls ClickComputer. Its three pictures are children, so they print
        // after its caption once CustomizeDataManager.Start gives them sprites.
        floating.computer = Btn("Computer", hud, data.ClickComputer);
        looks.caseImage = Picture("Case", floating.computer);
        looks.monitorImage = Picture("Monitor", floating.computer);
        looks.keyboardImage = Picture("Keyboard", floating.computer);
        // The popup template lives under an inactive root, so it is never printed, never woken and
        // never found by FindObjectOfType.
        floating.floatingText = Obj("Popup", Obj("Prefabs", null, false));
        Label("Amount", floating.floatingText);
        var level = Add<PlayerLevel>("Level", hud);
        level.expBar = Picture("EXP Bar", level.gameObject);
        level.LevelText = Label("LV", level.gameObject);
        level.ExpText = Label("EXP", level.gameObject);
        var overclock = Add<OverClock>("Overclock", hud);
        overclock.gauge = Picture("Gauge", overclock.gameObject);
        // Overclock and Disk are buttons themselves: Clickable adds an Image, a Button and a
        // caption to the object that already holds the behaviour.
        Clickable<Button>(overclock.gameObject, overclock.UseOverclock);
        var disk = Add<Disk>("Disk", hud);
        disk.diskDisplayer = Label("Saved", disk.gameObject);
        Clickable<Button>(disk.gameObject, disk.GetReward);
        ui.diskButton = disk.gameObject;
        Btn("Menu", hud, ui.MenuButton);
        // The slots start hidden, so pressing one answers "is hidden" until they are shown.
        ui.MenuSlots = Obj("Menu Slots", hud, false);
        Btn("Tune", ui.MenuSlots, ui.TuneButton);
        Btn("State", ui.MenuSlots, ui.OpenState);
        Btn("Status", ui.MenuSlots, ui.OpenStatus);
        Btn("Shop", ui.MenuSlots, ui.ToShop);
        Btn("Customize", ui.MenuSlots, ui.ToCustomize);
        Btn("Menu scene", ui.MenuSlots, ui.ToMenu);
        Btn("Reset", ui.MenuSlots, ui.ResetButton);

        ui.stateCanvas = Panel("State Panel", canvas);
        ui.curStateDisplayer = Label("Computer State", ui.stateCanvas);
        ui.gpuDisplayer = Label("Coefs", ui.stateCanvas);
        ui.diskDisplayer = Label("Disk Size", ui.stateCanvas);
        Btn("Exit", ui.stateCanvas, ui.ExitState);

        // One object serves as both the status manager's canvas and the UI manager's.
        status.statCanvas = ui.StatusCanvas = Panel("Status Panel", canvas);
        status.powerText = Label("Power", status.statCanvas);
        status.criticalText = Label("Critical", status.statCanvas);
        status.luckText = Label("Luck", status.statCanvas);
        status.diskText = Label("Disk", status.statCanvas);
        status.statusPoint = Label("Points", status.statCanvas);
        status.explanationText = Label("Bonus", status.statCanvas);
        // Each slot holds a button named Upgrade with the same listener, so a command must name
        // the slot, as in "Critical Slot/Upgrade". A plain "Upgrade" presses the first visible
        // one, the Power Slot's.
        foreach (string slot in new[] { "Power Slot", "Critical Slot", "Luck Slot", "Disk Slot" })
            Btn("Upgrade", Obj(slot, status.statCanvas), status.UpgradeButton);
        Btn("Exit", status.statCanvas, status.Exit);

        ui.tuneCanvas = Panel("Tune Panel", canvas);
        var board = Add<MotherBoard>("MotherBoard", ui.tuneCanvas);
        board.curState = Label("Current", ui.tuneCanvas);
        board.statusDisplay = Label("New", ui.tuneCanvas);
        board.rateDisplay = Label("Rate", ui.tuneCanvas);
        board.shieldDisplay = Label("Shields", ui.tuneCanvas);
        // The shield control is a Toggle: pressing it only flips isOn and calls nothing.
        board.shieldToggle = Clickable<Toggle>(Obj("Shield", ui.tuneCanvas));
        board.CPUslot = Picture("CPU Slot", ui.tuneCanvas).gameObject;
        board.RamSlot = Picture("Ram Slot", ui.tuneCanvas).gameObject;
        board.GPUSlot = Picture("GPU Slot", ui.tuneCanvas).gameObject;
        Btn("Change CPU", ui.tuneCanvas, board.ChangeCPU);
        Btn("Change Ram", ui.tuneCanvas, board.ChangeRam);
        Btn("Change GPU", ui.tuneCanvas, board.ChangeGPU);
        Btn("Assemble", ui.tuneCanvas, board.Assemble);
        Btn("Close", ui.tuneCanvas, board.CloseCanvas);
        board.messagePanel = Panel("Assemble Message", ui.tuneCanvas);
        board.messagePanel.AddComponent<Image>();
        board.message = Label("Message", board.messagePanel);
        // Each list of parts sits inside its own canvas, which starts hidden. The list goes to
        // RandomBox and the canvas to MotherBoard.
        box.CPUlist = Obj("CPU List", board.CPUcanvas = Panel("CPU Canvas", ui.tuneCanvas));
        box.Ramlist = Obj("Ram List", board.RamCanvas = Panel("Ram Canvas", ui.tuneCanvas));
        box.GPUlist = Obj("GPU List", board.GPUcanvas = Panel("GPU Canvas", ui.tuneCanvas));
        // Made-up parts: the later ones cost more, earn more, assemble less often and drop rarer.
        int[] rates = { 50, 35, 20, 10, 0 };
        // Costs and earnings double with each step and box rates halve. CPU 3 (i = 2) costs 10 <<
        // 2 = 40, gives 2 << 2 = 8 per click, has success rate 20 and box rate 40 >> 2 = 10. CPU 5
        // costs 160, gives 32, and has rates 0 and 2. RAM uses the same numbers for its per-second
        // earnings.
        for (int i = 0; i < 5; i++)
        {
            var cpu = Add<CPU>("CPU " + (i + 1), box.CPUlist);
            cpu.cpuImg = Picture("Picture", cpu.gameObject, Blank(cpu.name)).gameObject;
            cpu.cpuDisplayer = Label("Info", cpu.gameObject);
            // The name has to be set here, before the scene wakes, because CPU.Awake loads the
            // saved count and cost under it, as "CPU.CPU 3.num". A saved cost then replaces the
            // one set above.
            cpu.CPUname = cpu.name;
            cpu.cost = 10 << i;
            cpu.coinsPerClick = 2 << i;
            cpu.successRate = rates[i];
            cpu.randomBoxRate = 40 >> i;
            // Every part has its own Buy and Use, so a command names the part, as in "RAM 2/Buy".
            Btn("Buy", cpu.gameObject, cpu.PurchaseCPU);
            Btn("Use", cpu.gameObject, cpu.UseCPU);

            var ram = Add<Ram>("RAM " + (i + 1), box.Ramlist);
            ram.ramImg = Picture("Picture", ram.gameObject, Blank(ram.name)).gameObject;
            ram.ramDisplayer = Label("Info", ram.gameObject);
            ram.RamName = ram.name;
            ram.cost = 10 << i;
            ram.coinPerSecond = 2 << i;
            ram.successRate = rates[i];
            ram.randomBoxRate = 40 >> i;
            Btn("Buy", ram.gameObject, ram.PurchaseRam);
            Btn("Use", ram.gameObject, ram.UseRam);

            var gpu = Add<GPU>("GPU " + (i + 1), box.GPUlist);
            gpu.GPUImg = Picture("Picture", gpu.gameObject, Blank(gpu.name)).gameObject;
            gpu.gpuDisplayer = Label("Info", gpu.gameObject);
            gpu.gpuName = gpu.name;
            gpu.cost = 20 << i;
            // Both coefficients run 1.5, 2.0, 2.5, 3.0, 3.5 from GPU 1 to GPU 5.
            gpu.cpuCoefficient = gpu.ramCoefficient = 1.5f + i * 0.5f;
            // Integer halving gives rates of 25, 17, 10, 5 and 0; 35 / 2 drops the half.
            gpu.successRate = rates[i] / 2;
            gpu.randomBoxRate = 20 >> i;
            Btn("Buy", gpu.gameObject, gpu.PurchaseGPU);
            Btn("Use", gpu.gameObject, gpu.UseGPU);
        }

        // One panel serves as the shop canvas of UIManager, ShopManager, IAPManager and ShopUI.
        var shopPanel = ui.ShopCanvas = shop.ShopCanvas = iap.shopCanvas = Panel("Shop Panel", canvas);
        var shopUI = shopPanel.AddComponent<ShopUI>();
        shopUI.shopCanvas = shopPanel;
        shopUI.gemText = Label("Gems", shopPanel);
        string[] items = { "Random box : 8 gems", "Special box : 30 gems", "SSD : 90 gems", "Status reset", "Protect shield : 100 gems" };
        // "1" and "1 (1)" stay apart in paths: "1/Buy" does not match "1 (1)/Buy", because a slash
        // must come right before the "1".
        string[] slots = { "1", "1 (1)", "2", "3", "4" };
        for (int i = 0; i < 5; i++)
        {
            var slot = Obj(slots[i], shopPanel);
            Label("Item", slot, items[i]);
            // All five Buy buttons call PurchaseItem. The third is also kept as SSDButton, and the
            // fourth slot gets a price label.
            var buy = Btn("Buy", slot, shop.PurchaseItem);
            if (i == 2) shop.SSDButton = buy;
            if (i == 3) shopUI.statInitPrice = Label("Price", slot);
        }
        Btn("+5 Gems", shopPanel, shopUI.AddGem);
        Btn("Back", shopPanel, shopUI.BackToGameButton);
        // The reward area is a plain child, not a panel, so its Watch Ad button shows whenever the
        // shop does.
        shop.rewardPanel = Obj("Reward", shopPanel);
        Btn("Watch Ad", shop.rewardPanel, shop.GetRewardedAd);
        // The store button is named after its product id, so the command "gem.45" presses it.
        var store = Add<IAPButton>("gem.45", shopPanel);
        store.productId = "gem.45";
        Clickable<Button>(store.gameObject, store.Purchase);
        shop.messagePanel = Panel("Shop Message", shopPanel);
        Label("Message", shop.messagePanel);

        box.RandomBoxCanvas = Panel("Random Box", canvas);
        Picture("Background", box.RandomBoxCanvas);
        box.Chest = Btn("Chest", box.RandomBoxCanvas, box.OpenChest);
        // The chest's item text is a panel of its own, so it starts hidden.
        box.ChestItemName = Panel("Item", box.RandomBoxCanvas).AddComponent<Text>();
        // Close Chest is added to panels by hand, so it starts hidden like them even though Btn
        // made it.
        panels.Add(box.CloseButton = Btn("Close Chest", box.RandomBoxCanvas, box.CloseChest));
        box.ChestSprite = Blank("Chest");
        box.ChestOpenSprite = Blank("Chest Open");
        box.SpecialChest = Blank("Special Chest");
        box.SpecialChestOpen = Blank("Special Chest Open");

        var custom = Panel("Customize Panel", canvas).AddComponent<Customize>();
        ui.CustomizeCanvas = custom.gameObject;
        custom.gemText = Label("Gems", custom.gameObject);
        // The message is a plain child, so it shows whenever the customize panel does.
        custom.Message = Obj("Customize Message", custom.gameObject);
        Label("Message", custom.Message);
        // Each row's sprites go to the choice buttons and to CustomizeDataManager in the same
        // order, so choice n is index n − 1 there.
        looks.caseSprites = Choices(custom, "Case", new[] { "Base Case", "Case2", "Case3", "Case4", "Case5", "Case6", "Case7" }, custom.SetCase);
        looks.monitorSprites = Choices(custom, "Monitor", new[] { "Base Monitor", "Monitor2", "Monitor3", "Monitor4" }, custom.SetMonitor);
        looks.keyboardSprites = Choices(custom, "Keyboard", new[] { "Keyboard1", "Keyboard2", "Keyboard3", "Keyboard4" }, custom.SetKeyboard);
        // Each preview starts on the first choice of its row.
        custom.Case = Picture("Case Preview", custom.gameObject, looks.caseSprites[0]);
        custom.Monitor = Picture("Monitor Preview", custom.gameObject, looks.monitorSprites[0]);
        custom.Keyboard = Picture("Keyboard Preview", custom.gameObject, looks.keyboardSprites[0]);
        Btn("Apply", custom.gameObject, custom.Apply);
        Btn("+5 Gems", custom.gameObject, custom.AddGem);
        Btn("Exit", custom.gameObject, custom.Exit);

        // Waking here, while every panel is still active, gives the panels' behaviours Awake and
        // OnEnable. It also clears the loading flag, so the hiding below sends OnDisable. Load's
        // own Wake afterwards finds these behaviours running and skips them.
        Engine.Wake();
        foreach (GameObject panel in panels) panel.SetActive(false);
        // Clearing lets a later build of GameScene start with an empty list.
        panels.Clear();
    }

    // A row of choices, each a button showing its sprite that hands its Image to the setter.
    static Sprite[] Choices(Customize custom, string row, string[] names, Action<Image> set)
    {
        // The row is one object named after it plus "s", such as "Cases", so "Cases/Case3" names a
        // choice.
        var parent = Obj(row + "s", custom.gameObject);
        var sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var image = Picture(names[i], parent, sprites[i] = Blank(names[i]));
            // image is declared inside the loop, so each lambda keeps its own choice's Image.
            Clickable<Button>(image.gameObject, () => set(image));
        }
        return sprites;
    }
}
