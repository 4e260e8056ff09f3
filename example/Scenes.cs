// The three scenes the scripts load by name, built in code from what the scripts reach and no
// more. Art and sound are blank placeholders; sizes are plain numbers that fit the scripts: road
// pieces 3.195 apart, bends 6.393 tall shifting the road 1.2 sideways, lanes at -0.8, 0 and +0.8,
// the edges 1.55 either side of the road's centre.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Distance from the road's centre line to each edge collider. Road adds it to and subtracts it
    /// from a piece's centre offset, so changing it widens or narrows every road piece in both
    /// races.
    /// </summary>
    const float Edge = 1.55f;

    /// <summary>
    /// Each array holds one word in eight languages. The order is English, Turkish, French, German,
    /// Arabic, Chinese, Spanish, Italian, the same order in which Label copies texts into the
    /// Language fields.
    /// </summary>
    static readonly string[] Distance = { "Distance", "Mesafe", "Distance", "Entfernung", "المسافة", "距离", "Distancia", "Distanza" };
    static readonly string[] YouEarned = { "You earned", "Kazandın", "Vous avez gagné", "Du hast", "لقد ربحت", "你获得了", "Has ganado", "Hai guadagnato" };
    static readonly string[] Health = { "Health", "Can", "Santé", "Leben", "الصحة", "生命", "Salud", "Salute" };
    static readonly string[] Shield = { "Shield", "Kalkan", "Bouclier", "Schild", "درع", "护盾", "Escudo", "Scudo" };
    static readonly string[] Bullet = { "Bullet", "Mermi", "Balle", "Kugel", "رصاصة", "子弹", "Bala", "Proiettile" };
    static readonly string[] Coin = { "Coins", "Altın", "Pièces", "Münzen", "عملات", "金币", "Monedas", "Monete" };
    static readonly string[] Energy = { "Energy", "Enerji", "Énergie", "Energie", "طاقة", "能量", "Energía", "Energia" };
    static readonly string[] Buy = { "Buy", "Satın al", "Acheter", "Kaufen", "شراء", "购买", "Comprar", "Compra" };
    static readonly string[] Speed = { "Speed", "Hız", "Vitesse", "Tempo", "السرعة", "速度", "Velocidad", "Velocità" };

    public static void Register()
    {
        // The names are the strings scene loads use; Program starts with "Menu". A scene's builder
        // method is stored here and creates every object of that scene when called.
        Host.Register("Menu", Menu);
        Host.Register("Game", Game);
        Host.Register("Infinite", Infinite);
    }

    static GameObject Obj(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // With no parent, the object is a root object, which is how cameras, canvases and prefabs
        // are made.
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    // An object with plain children, in the order the scripts index them.
    static GameObject Kids(string name, GameObject parent, params string[] children)
    {
        var go = Obj(name, parent);
        // Children are created in list order, so a name's position in the list is its GetChild
        // index; every later Add<T>(parent, n) and GetChild(n) depends on this order.
        foreach (var child in children) Obj(child, go);
        return go;
    }

    static T Add<T>(GameObject parent, int child) where T : Component, new()
    {
        // Attaches the component to the child at that index and returns the new component so its
        // fields can be set in the same expression.
        return parent.transform.GetChild(child).gameObject.AddComponent<T>();
    }

    static GameObject Prefab(GameObject go)
    {
        // Returns the same object, so Prefab can wrap a builder call inline, as in
        // Prefab(Kids(...)).
        go.prefab = true;
        return go;
    }

    static Sprite[] Sprites(int count)
    {
        var sprites = new Sprite[count];
        // Each entry is a separate Sprite instance, so two entries are never the same object.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite();
        return sprites;
    }

    // A label whose text the Language script fills in the stored language.
    static void Label(GameObject go, params string[] texts)
    {
        go.AddComponent<Text>();
        var language = go.AddComponent<Language>();
        // Assumes exactly eight texts in the order listed at the top; with fewer, texts[n] throws.
        language.enText = texts[0]; language.trText = texts[1]; language.frText = texts[2]; language.deText = texts[3];
        language.arabicText = texts[4]; language.chinaText = texts[5]; language.esText = texts[6]; language.itText = texts[7];
    }

    static GameObject MainCamera(float y)
    {
        var cam = Obj("Main Camera", null);
        // Camera.main looks up the active object tagged "MainCamera", so this tag is what makes
        // the camera reachable from scripts.
        cam.tag = "MainCamera";
        // z of -10 keeps the camera in front of the 2D plane at z 0. The menu passes y 0 and both
        // races pass y 3.
        cam.transform.position = new Vector3(0f, y, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        return cam;
    }

    static GameObject SettingsScreen(string name, GameObject parent)
    {
        // The child indices are 0 for the title, 1 and 2 for the music and sound counters, and 3
        // and 4 for the tap and tilt buttons; the Add calls below rely on them.
        var screen = Kids(name, parent, "SettingsTitle", "MusicCounter", "SoundCounter", "TapBtn", "TiltBtn");
        Label(screen.transform.GetChild(0).gameObject, "Settings", "Ayarlar", "Paramètres", "Einstellungen", "الإعدادات", "设置", "Ajustes", "Impostazioni");
        var settings = screen.AddComponent<Settings>();
        settings.counter = Sprites(9);
        settings.musicCounter = Add<Image>(screen, 1);
        settings.soundCounter = Add<Image>(screen, 2);
        settings.tap = Add<Button>(screen, 3);
        settings.tilt = Add<Button>(screen, 4);
        return screen;
    }

    static void Menu()
    {
        var cam = MainCamera(0f);
        var menu = cam.AddComponent<Menu>();
        // The purchase script sits on the camera next to Menu, so both exist as soon as the menu
        // scene is built.
        cam.AddComponent<Purchaser>();
        var canvas = Obj("Canvas", null);
        menu.coinText = Obj("CoinText", canvas).AddComponent<Text>();
        menu.distText = Obj("DistText", canvas).AddComponent<Text>();
        menu.distArray = Distance;
        menu.youEarnedArray = YouEarned;
        menu.healthArray = Health;
        menu.shieldArray = Shield;
        menu.bulletArray = Bullet;
        menu.coinArray = Coin;
        menu.energyArray = Energy;
        var icons = Sprites(5);
        // Sprites(5) is split by index: 0 health, 1 shield, 2 bullet, 3 energy, 4 coin.
        menu.healthSprite = icons[0]; menu.shieldSprite = icons[1]; menu.bulletSprite = icons[2]; menu.energySprite = icons[3]; menu.coinSprite = icons[4];

        var main = Kids("MainScreen", canvas, "PlayLabel");
        Label(main.transform.GetChild(0).gameObject, "Play", "Oyna", "Jouer", "Spielen", "العب", "开始", "Jugar", "Gioca");

        var levels = Kids("LevelsScreen", canvas, "LevelGrid");
        var grid = levels.transform.GetChild(0).gameObject;
        // Builds Level1 to Level15 under the grid. Each has its number Text as child 0 and its
        // lock Image as child 1, and the text shows i, so Level7 reads "7".
        for (int i = 1; i <= 15; i++)
        {
            var level = Kids("Level" + i, grid, "Level" + i + "Number", "Level" + i + "Lock");
            level.AddComponent<Button>();
            Add<Text>(level, 0).text = i.ToString();
            Add<Image>(level, 1);
        }
        levels.AddComponent<Levels>().levelParent = grid;

        // Indices: 0 title, 1 close, 2–6 Page1–Page5, 7 and 8 arrows, 9–13 the Health, Shield,
        // Bullet, Coin and Energy tabs, 14 CountText.
        var shop = Kids("ShopScreen", canvas, "ShopTitle", "CloseBtn", "Page1", "Page2", "Page3", "Page4", "Page5", "LeftBtn", "RightBtn",
            "HealthTab", "ShieldTab", "BulletTab", "CoinTab", "EnergyTab", "CountText");
        Label(shop.transform.GetChild(0).gameObject, "Shop", "Mağaza", "Boutique", "Laden", "متجر", "商店", "Tienda", "Negozio");
        // Only the five page markers, indices 2 to 6, get an Image.
        for (int i = 2; i <= 6; i++) Add<Image>(shop, i);
        Add<Text>(shop, 14);
        var shopScript = shop.AddComponent<Shop>();
        shopScript.pageOn = new Sprite();
        shopScript.pageOff = new Sprite();
        // The OutOffBtn button is created as a child of EnergyTab, index 13.
        shopScript.outOffBuy = Obj("OutOffBtn", shop.transform.GetChild(13).gameObject).AddComponent<Button>();

        // Indices: 0 title, 1 close, 2 and 3 arrows, 4 select, 5 buy, 6 SpeedInfo, 7 CarViews,
        // then Icon, Label and Bar triples from 8 for Health, Shield, Bullet and Control.
        var garage = Kids("GarageScreen", canvas, "GarageTitle", "CloseBtn", "LeftBtn", "RightBtn", "SelectBtn", "BuyBtn", "SpeedInfo", "CarViews",
            "HealthIcon", "HealthLabel", "HealthBar", "ShieldIcon", "ShieldLabel", "ShieldBar",
            "BulletIcon", "BulletLabel", "BulletBar", "ControlIcon", "ControlLabel", "ControlBar");
        Label(garage.transform.GetChild(0).gameObject, "Garage", "Garaj", "Garage", "Garage", "مرآب", "车库", "Garaje", "Garage");
        // i takes the values 10, 13, 16 and 19, so exactly the four Bar children get an Image.
        for (int i = 10; i <= 19; i += 3) Add<Image>(garage, i);
        var garageScript = garage.AddComponent<Garage>();
        garageScript.selectBtn = garage.transform.GetChild(4).gameObject;
        garageScript.buyBtn = garage.transform.GetChild(5).gameObject;
        // The buy button's label is its own child object, not a Text on the button.
        Obj("BuyText", garageScript.buyBtn).AddComponent<Text>();
        garageScript.speedInfo = Add<Text>(garage, 6);
        var views = garage.transform.GetChild(7).gameObject;
        garageScript.cars = new[] { Obj("Car1View", views), Obj("Car2View", views), Obj("Car3View", views) };
        garageScript.bars = Sprites(8);
        garageScript.buyArray = Buy;
        garageScript.speedArray = Speed;

        // Indices: 0 title, 1 take button, 2 icon Image, 3 reward Text.
        var reward = Kids("RewardScreen", canvas, "RewardTitle", "TakeBtn", "RewardIcon", "RewardText");
        Add<Image>(reward, 2);
        Add<Text>(reward, 3);

        // The array order fixes each screen's index: 0 main, 1 settings, 2 levels, 3 shop, 4
        // garage, 5 mode, 6 reward. ModeScreen is a bare object with no children.
        menu.screens = new[] { main, SettingsScreen("SettingsScreen", canvas), levels, shop, garage, Obj("ModeScreen", canvas), reward };
    }

    // The prefabs both races instantiate.
    class RacePrefabs
    {
        /// <summary>
        /// Field initializers run on each new RacePrefabs, so each Race call creates its own
        /// sprites and sign prefab. The car, enemy, obstacle, tree, road, energy and bullet slots
        /// stay null until Race fills them.
        /// </summary>
        public GameObject[] cars = new GameObject[3], enemies = new GameObject[3], obstacles = new GameObject[4], trees = new GameObject[12];
        public GameObject[] normal = new GameObject[4], lava = new GameObject[4];
        public Sprite[] normalGrounds = Sprites(3), lavaGrounds = Sprites(3);
        public GameObject sign = Prefab(Obj("RoadSign", null)), energy, bullet;
    }

    // A road piece: the two edges (left first) on the piece, tag Road, and its "ground" child.
    // kind 1 is a straight, 2 the left bend, 3 the right bend; a bend's pivot is where a straight
    // would be and it runs 6.393 up, from 0.3 one side of the pivot to 0.9 the other.
    static GameObject Road(string name, GameObject parent, int kind)
    {
        // The tag "Road" is set on the piece itself, not on its edges or ground.
        var road = Obj(name, parent);
        road.tag = "Road";
        // Worked example for kind 2: bottom 0.3, top -0.9, height 4.8. The left edge runs from
        // (-1.25, -1.6) to (-2.45, 4.8) and the right edge from (1.85, -1.6) to (0.65, 4.8). A
        // straight gives (-1.55, -1.6) to (-1.55, 1.6) and the same line at +1.55.
        float bottom = kind == 2 ? 0.3f : kind == 3 ? -0.3f : 0f, top = kind == 2 ? -0.9f : kind == 3 ? 0.9f : 0f;
        float height = kind == 1 ? 1.6f : 4.8f;
        // Added before the right edge, so the left edge is the first EdgeCollider2D on the object.
        road.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(bottom - Edge, -1.6f), new Vector2(top - Edge, height) };
        road.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(bottom + Edge, -1.6f), new Vector2(top + Edge, height) };
        // The ground is the piece's only child, so it is GetChild(0).
        Obj("ground", road).AddComponent<SpriteRenderer>();
        return road;
    }

    static RacePrefabs Race()
    {
        // One blank clip serves as both the collision sound and the death sound of every car.
        var clip = new AudioClip();
        var p = new RacePrefabs();
        for (int i = 0; i < 3; i++)
        {
            // Gun is child 0 and ShieldEffect is child 1 of each car.
            var car = Prefab(Kids("Car" + (i + 1), null, "Gun", "ShieldEffect"));
            car.tag = "Player";
            car.layer = LayerMask.NameToLayer("Player");
            // At y 0.35 the gun sits above the top of the car's 0.5-tall box, whose top edge is at
            // 0.25.
            car.transform.GetChild(0).localPosition = new Vector3(0f, 0.35f, 0f);
            // The shield effect starts hidden.
            car.transform.GetChild(1).gameObject.SetActive(false);
            var controller = car.AddComponent<Controller>();
            car.AddComponent<Rigidbody2D>();
            car.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.5f);
            car.AddComponent<Animator>();
            // Two separate AudioSources are assigned in order, the first to aSource and the second
            // to aMotorSource.
            controller.aSource = car.AddComponent<AudioSource>();
            controller.aMotorSource = car.AddComponent<AudioSource>();
            controller.colSound = clip;
            controller.deadSound = clip;
            p.cars[i] = car;

            var enemy = Prefab(Kids("Enemy" + (i + 1), null, "RightSignal", "LeftSignal"));
            enemy.layer = LayerMask.NameToLayer("Enemy");
            // Child 0 is RightSignal and child 1 is LeftSignal; both renderers start disabled.
            Add<SpriteRenderer>(enemy, 0).enabled = false;
            Add<SpriteRenderer>(enemy, 1).enabled = false;
            enemy.AddComponent<Enemy>();
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.5f);
            enemy.AddComponent<Animator>();
            p.enemies[i] = enemy;
        }
        for (int i = 0; i < 4; i++)
        {
            var obstacle = Prefab(Obj("Obstacle" + (i + 1), null));
            obstacle.tag = "Obstacle";
            obstacle.layer = LayerMask.NameToLayer("Obstacle");
            // Obstacle1 gets a circle, Obstacle4 a triangle and Obstacle2 and Obstacle3 boxes.
            // Infinite takes only the first three, so the triangle appears only through LevelSpawn
            // in Game.
            if (i == 0) obstacle.AddComponent<CircleCollider2D>().radius = 0.15f;
            else if (i == 3) obstacle.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.3f, -0.2f), new Vector2(0.3f, -0.2f), new Vector2(0f, 0.2f) };
            else obstacle.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            p.obstacles[i] = obstacle;
        }
        for (int i = 0; i < 12; i++) p.trees[i] = Prefab(Obj("Tree" + (i + 1), null));
        string[] names = { "Start", "Straight", "BendN3", "BendN4" };
        for (int i = 0; i < 4; i++)
        {
            // Index 0 ("Start") and index 1 ("Straight") are both kind 1 straights, index 2 is
            // kind 2 and index 3 is kind 3. The normal and lava sets are built identically.
            p.normal[i] = Prefab(Road("Road" + names[i], null, i == 0 ? 1 : i));
            p.lava[i] = Prefab(Road("Lava" + names[i], null, i == 0 ? 1 : i));
        }
        p.energy = Prefab(Obj("energyIcon", null));
        var energyBox = p.energy.AddComponent<BoxCollider2D>();
        energyBox.size = new Vector2(0.3f, 0.3f);
        // As a trigger, the energy pickup reports overlaps instead of blocking the car.
        energyBox.isTrigger = true;
        p.bullet = Prefab(Obj("Bullet", null));
        // Bullet.Start reads this Rigidbody2D to set the shot's upward speed.
        p.bullet.AddComponent<Rigidbody2D>();
        p.bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.2f);
        p.bullet.AddComponent<Bullet>();
        return p;
    }

    // The race's item buttons, each with its count text as child 1.
    static GameObject Item(string name, GameObject parent)
    {
        // Child 0 is the symbol and child 1 the count Text; the button object's name is the given
        // name plus "Btn".
        var item = Kids(name + "Btn", parent, name + "Symbol", name + "Count");
        Add<Text>(item, 1);
        return item;
    }

    static GameObject FailedScreen(GameObject canvas)
    {
        var failed = Kids("FailedScreen", canvas, "FailedTitle", "FailedPanel");
        Label(failed.transform.GetChild(0).gameObject, "Failed", "Başarısız", "Échoué", "Gescheitert", "فشل", "失败", "Fallido", "Fallito");
        // FailedCoins becomes child 2 of the failed screen, after the title and panel, and its
        // text is its own child 1.
        Add<Text>(Kids("FailedCoins", failed, "FailedCoinsSymbol", "FailedCoinsText"), 1);
        return failed;
    }

    static GameObject Hud(GameObject canvas, string slot3)
    {
        // Indices: 0 coin text, 1 health text, 2 bar, 3 the slot (a Slider in Game, a distance
        // Text in Infinite), 4 pause, 5 panel, 6 speed text.
        var hud = Kids("GameHud", canvas, "CoinText", "HealthText", "Bar", slot3, "PauseBtn", "HudPanel", "SpeedText");
        Add<Text>(hud, 0);
        Add<Text>(hud, 1);
        Add<RectTransform>(hud, 2);
        Add<Text>(hud, 6);
        return hud;
    }

    static Image RefreshButton(GameObject parent)
    {
        var refresh = Obj("RefreshBtn", parent);
        refresh.AddComponent<Button>();
        // The Button and the Image share one object; the caller keeps only the Image.
        return refresh.AddComponent<Image>();
    }

    static void Game()
    {
        var cam = MainCamera(3f);
        var game = cam.AddComponent<Game>();
        var spawn = cam.AddComponent<LevelSpawn>();
        var p = Race();
        var canvas = Obj("Canvas", null);
        var hud = Hud(canvas, "RoadSlider");
        game.roadSlider = Add<Slider>(hud, 3);

        // Game's item children are ShieldBtn 0, ShootBtn 1, RefreshBtn 2, Countdown 3, EnergyBtn
        // 4. Infinite's order differs: there RefreshBtn comes last, after EnergyBtn.
        var items = Obj("ItemsScreen", canvas);
        Item("Shield", items);
        Item("Shoot", items);
        game.refreshBtn = RefreshButton(items);
        Obj("Countdown", items).AddComponent<Text>();
        Item("Energy", items);

        // Indices: 0 title, 1 panel, 2–4 Star1–Star3, 5 TimeSymbol, 6 Time, 7 CoinsSymbol, 8
        // Coins, 9 MenuBtn, 10 RetryBtn, 11 NextBtn. Of the last three, only NextBtn has a Button.
        var completed = Kids("CompletedScreen", canvas, "CompletedTitle", "CompletedPanel");
        Label(completed.transform.GetChild(0).gameObject, "Completed", "Tamamlandı", "Terminé", "Geschafft", "اكتمل", "完成", "Completado", "Completato");
        for (int i = 1; i <= 3; i++) Add<Image>(Kids("Star" + i, completed, "Star" + i + "Image"), 0);
        Obj("TimeSymbol", completed);
        Add<Text>(Kids("Time", completed, "TimeLabel", "TimeText"), 1);
        Obj("CoinsSymbol", completed);
        Add<Text>(Kids("Coins", completed, "CoinsLabel", "CoinsText"), 1);
        Obj("MenuBtn", completed);
        Obj("RetryBtn", completed);
        Obj("NextBtn", completed).AddComponent<Button>();

        // Screen indices in Game are 0 HUD, 1 items, 2 completed, 3 failed. Infinite has no
        // completed screen, so its failed screen is index 2.
        game.screens = new[] { hud, items, completed, FailedScreen(canvas) };
        game.pauseScreen = Obj("PauseScreen", canvas);
        // The pause and settings screens are built inactive.
        game.pauseScreen.SetActive(false);
        game.settingsScreen = SettingsScreen("PauseSettings", canvas);
        game.settingsScreen.SetActive(false);
        game.cars = p.cars;
        game.bullet = p.bullet;
        game.starOn = new Sprite();
        game.startSound = new AudioClip();

        // The spawner, not Game, receives the road, tree, obstacle, enemy and ground prefabs.
        spawn.roadNormals = p.normal;
        spawn.roadLavas = p.lava;
        spawn.roadTrees = p.trees;
        spawn.roadObstacles = p.obstacles;
        spawn.enemys = p.enemies;
        spawn.groundNormals = p.normalGrounds;
        spawn.groundLavas = p.lavaGrounds;
        spawn.roadSign = p.sign;
        spawn.energyPrefab = p.energy;
    }

    // A starting road group: straights below the car, the top one named "start".
    static GameObject StartRoad(string name, string prefix)
    {
        var group = Obj(name, null);
        // The two lower straights sit one and two spacings (3.195 and 6.39) below the piece named
        // "start" at the group's origin.
        Road(prefix + "Straight", group, 1).transform.localPosition = new Vector3(0f, -6.39f, 0f);
        Road(prefix + "Straight", group, 1).transform.localPosition = new Vector3(0f, -3.195f, 0f);
        Road("start", group, 1);
        // The whole group is built inactive.
        group.SetActive(false);
        return group;
    }

    static void Infinite()
    {
        var cam = MainCamera(3f);
        var infinite = cam.AddComponent<Infinite>();
        var p = Race();
        var canvas = Obj("Canvas", null);
        var hud = Hud(canvas, "DistText");
        infinite.distText = Add<Text>(hud, 3);
        infinite.distArray = Distance;

        var items = Obj("ItemsScreen", canvas);
        Item("Shield", items);
        Item("Shoot", items);
        Obj("Countdown", items).AddComponent<Text>();
        Item("Energy", items);
        infinite.refreshBtn = RefreshButton(items);

        infinite.screens = new[] { hud, items, FailedScreen(canvas) };
        infinite.pauseScreen = Obj("PauseScreen", canvas);
        infinite.pauseScreen.SetActive(false);
        infinite.settingsScreen = SettingsScreen("PauseSettings", canvas);
        infinite.settingsScreen.SetActive(false);
        // Both groups are made of identical plain straights; only the piece names and group names
        // ("Road" and "Lava" prefixes) tell them apart.
        infinite.road1 = StartRoad("RoadGroup1", "Road");
        infinite.road2 = StartRoad("RoadGroup2", "Lava");
        infinite.cars = p.cars;
        infinite.enemys = p.enemies;
        infinite.roadNormal = p.normal;
        infinite.roadLava = p.lava;
        // Only the first three obstacles are used, leaving out the triangle Obstacle4.
        infinite.obstaclesInRoad = new[] { p.obstacles[0], p.obstacles[1], p.obstacles[2] };
        infinite.trees = p.trees;
        infinite.roadNormalGround = p.normalGrounds;
        infinite.roadLavaGround = p.lavaGrounds;
        infinite.bullet = p.bullet;
        infinite.roadSign = p.sign;
        infinite.startSound = new AudioClip();
    }
}
