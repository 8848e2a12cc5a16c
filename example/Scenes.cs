// The scenes and prefabs that Unity would load from its scene and prefab files, built in code from
// the game's own classes, placeholder sprites (names, no art) and plain objects. Data and wiring only.
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the Menu and Stage scenes in code. Register hands Engine one builder per scene name. Each
/// builder creates that scene's objects, attaches the game's components and fills their fields. The
/// private helpers at the end do the repeated object, sprite and collider set-up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer index given to the Wall. The level's obstacleLayer is the mask built from it, 1
    /// &lt;&lt; 6 = 64, so the two stay in step only while both read this constant.
    /// </summary>
    const int ObstacleLayer = 6;

    // Every item name that the scripts read, with what its pickup says.
    public static readonly string[][] Items =
    {
        new[] { "SpeedUp", "Run faster" }, new[] { "NukeJuice", "Much faster, a little weaker" },
        new[] { "DashUp", "Dash further" }, new[] { "DashCooldownDown", "Dash more often" },
        new[] { "SlowdownDash", "Time slows while you dash" }, new[] { "Coffee", "Swing faster" },
        new[] { "Baguette", "A longer sword" }, new[] { "DamageUp", "Hit harder" },
        new[] { "HealthUp", "One more heart" }, new[] { "GlassHeart", "Saves you once, then breaks" },
        new[] { "HammerTime", "Get up again, cursed" }, new[] { "Rage", "Getting hit makes you angry" },
        new[] { "LEGO", "Getting hit grows a cactus" }, new[] { "Meteorite", "Getting hit calls meteors" },
        new[] { "Peace", "Getting hit raises a mind shield" }, new[] { "Homework", "Slower enemies, faster bullets" },
        new[] { "FrostRelic", "Kills spin blades around you" }, new[] { "Shield", "Kills raise shields" },
        new[] { "Bomb", "The boss explodes" }, new[] { "Landmine", "The boss leaves a glyph" },
        new[] { "Pillar", "Cleared rooms raise a pillar" }, new[] { "CursedDamage", "Hit much harder, fewer hearts" },
        new[] { "CursedHP", "Many more hearts, slower" },
    };

    // The items the cursed shrine can curse; PlayerHealth and the shrine's menu read the same list.
    static readonly string[] Curseable = { "DamageUp", "HealthUp" };

    /// <summary>
    /// Set on the first Register call, so any later call returns before adding the two scenes to
    /// Engine a second time.
    /// </summary>
    static bool registered;

    /// <summary>
    /// The names registered here are the ones that Program, Play.stageToLoad and
    /// StageLoader.stageToLoad pass on to load a scene, so "Menu" and "Stage" must match those
    /// strings.
    /// </summary>
    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        // Passed as a method group; BuildMenu and BuildStage are not called in this method.
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Stage", BuildStage);
    }

    /// <summary>
    /// The menu holds the SavedStats and ItemManager objects and a canvas with one Play button
    /// whose click runs Play.PlayGame.
    /// </summary>
    static void BuildMenu()
    {
        Make("SavedStats").AddComponent<SavedStats>();
        // Both builders create an ItemManager. ItemManager.Awake keeps the first one as Instance
        // across loads and destroys every later copy, so item counts picked up in one Stage carry
        // into the next.
        Make("ItemManager").AddComponent<ItemManager>();
        GameObject canvas = Make("Menu Canvas");
        canvas.AddComponent<Canvas>();
        GameObject play = MakeUi("Play", canvas.transform, 0, 0, 4, 1);
        Image(play, "play button");
        Play handler = play.AddComponent<Play>();
        // Must equal the name BuildStage is registered under in Register.
        handler.stageToLoad = "Stage";
        play.AddComponent<Button>().onClick.AddListener(handler.PlayGame);
    }

    /// <summary>
    /// Builds the playable stage in this order: managers, inactive prefab templates, the follow
    /// camera and HUD, the map camera, the player spawn, the generated level fed with room
    /// templates, and a start area of pickups, the shrine, a wall and the exit.
    /// </summary>
    static void BuildStage()
    {
        Make("SavedStats").AddComponent<SavedStats>();
        Make("ItemManager").AddComponent<ItemManager>();
        GameObject manager = Make("Stage Manager");
        manager.AddComponent<NoPause>();
        manager.AddComponent<ResetStage>();

        Transform prefabs = Make("Prefabs").transform;
        // Every template hangs under this inactive parent. In Unity an object under an inactive
        // parent is itself inactive in the hierarchy, so the templates neither show nor run.
        prefabs.gameObject.SetActive(false);
        // Made first because both the player template and every pickup below take a reference to
        // it.
        GameObject splash = SplashTextPrefab(prefabs);
        GameObject player = PlayerPrefab(prefabs, splash);
        // The tag passed equals the display name, so this bullet is tagged "Red bullet". Only the
        // movement script differs between the two colours.
        GameObject red = Bullet(prefabs, "Red Bullet", "Red bullet").AddComponent<BulletMovement>().gameObject;
        GameObject purple = Bullet(prefabs, "Purple Bullet", "Purple bullet").AddComponent<BulletMovementPurple>().gameObject;
        GameObject turretEnemy = TurretEnemy(prefabs, red);
        GameObject shotgunEnemy = ShotgunEnemy(prefabs, red, purple);
        GameObject boss = Boss(prefabs, red, purple);
        GameObject key = Make("Key", prefabs);
        Look(key, "key");
        GameObject pillar = Pillar(prefabs);
        // The enemy pool shared by the four ordinary rooms; the boss room gets its own pool.
        GameObject[] enemies = { turretEnemy, shotgunEnemy };

        // The cameras and the UI
        GameObject mainCamera = Make("Main Camera", tag: "MainCamera");
        // An orthographic size is half the visible height, so this camera shows 20 units top to
        // bottom against 240 for the map camera.
        mainCamera.AddComponent<Camera>().orthographicSize = 10;
        mainCamera.AddComponent<CameraFollow>().smoothSpeed = 0.125f;
        GameObject hud = Make("HUD");
        hud.AddComponent<Canvas>();
        GameObject stats = Make("Stats", hud.transform);
        stats.AddComponent<Canvas>();
        // Each camera is paired with its own canvas: this one with Stats, the map camera with Map
        // Canvas.
        mainCamera.AddComponent<CanvasFinder>().canvas = stats;
        // Interactable finds this menu with GameObject.Find("Main Camera") and then
        // transform.Find("CursedUI"). Renaming either object, or moving the menu off this camera,
        // breaks the shrine.
        GameObject cursedUi = CursedUi(mainCamera.transform);
        GameObject pause = Make("Pause");
        pause.AddComponent<Canvas>();
        GameObject back = MakeUi("Back to game", pause.transform, 0, 0, 4, 1);
        Image(back, "back button");
        // The listener is the ClosePauseMenu of the BackToGame added to the same button in this
        // line.
        back.AddComponent<Button>().onClick.AddListener(back.AddComponent<BackToGame>().ClosePauseMenu);

        UIManager hearts = hud.AddComponent<UIManager>();
        // The heart template lives under the inactive Prefabs parent. The container it goes into
        // sits on the Stats canvas.
        hearts.heartPrefab = Image(MakeUi("Heart", prefabs, 0, 0, 60, 60), "full heart");
        hearts.heartsContainer = MakeUi("Hearts", stats.transform, 0, 0, 400, 60).transform;
        hearts.fullHeartSprite = new Sprite("full heart");
        hearts.halfHeartSprite = new Sprite("half heart");
        hearts.emptyHeartSprite = new Sprite("empty heart");
        PauseMenu pauseMenu = hud.AddComponent<PauseMenu>();
        pauseMenu.pauseCanvas = pause;
        // PauseMenu is given the cursed menu as well as the pause canvas.
        pauseMenu.CurseUI = cursedUi;
        hud.AddComponent<MapToggle>();

        // The map camera sees the whole level; it counts as the main camera while it is on.
        GameObject map = Make("Map", tag: "MainCamera");
        Camera mapCamera = map.AddComponent<Camera>();
        mapCamera.orthographicSize = 120;
        // Starts disabled, so at load only the follow camera is on. MapImageHandle switches back
        // through MapToggle.SwitchCameras.
        mapCamera.enabled = false;
        GameObject mapCanvas = Make("Map Canvas");
        mapCanvas.AddComponent<Canvas>();
        map.AddComponent<CanvasFinder>().canvas = mapCanvas;

        // The spawn receives the inactive player template, not a live player.
        Make("PlayerSpawn").AddComponent<PlayerSpawn>().player = player;

        // The level: the start floor, then rooms and the corridors between them
        GameObject ground = Make("Ground");
        // One Tile instance serves both the start floor and the level's corridor map.
        Tile tile = new Tile();
        WakableTileGenerator floor = ground.AddComponent<WakableTileGenerator>();
        floor.tileMap = ground.AddComponent<Tilemap>();
        floor.tile = tile;
        floor.topLeftCorner = Make("Top Left", ground.transform, -30, 16);
        // With the corners at (-30, 16) and (30, -16), the start floor spans a 60 by 32 area
        // centred on the origin.
        floor.bottomRightCorner = Make("Bottom Right", ground.transform, 30, -16);
        RoomMovement level = Make("Level").AddComponent<RoomMovement>();
        level.walkableTileMap = Make("Obstacles").AddComponent<Tilemap>();
        level.tileMap = Make("Corridors").AddComponent<Tilemap>();
        level.tile = tile;
        level.ruleTile = new RuleTile();
        // 1 << 6 gives 64, the mask with only the Wall's layer set.
        level.obstacleLayer = 1 << ObstacleLayer;
        // Both bounds are 1, so the range RoomMovement is given for random rooms holds a single
        // value.
        level.minRandomRooms = 1;
        level.maxRandomRooms = 1;
        // The boss room's pool holds only the boss, and its count is 1.
        level.bossRooms = new[] { Room(prefabs, "Boss Room", new[] { boss }, 1, key, pillar) };
        // Counts per room: A and B 3 enemies, C 2, and D below 4.
        level.alwaysAppearRooms = new[] { Room(prefabs, "Room A", enemies, 3, key, pillar), Room(prefabs, "Room B", enemies, 3, key, pillar) };
        level.optionalRooms = new[] { Room(prefabs, "Room C", enemies, 2, key, pillar) };
        level.randomRooms = new[] { Room(prefabs, "Room D", enemies, 4, key, pillar) };

        // Near the start: one pickup for each item, the cursed shrine, a wall and the way to the next stage
        for (int i = 0; i < Items.Length; i++)
        {
            // Twelve pickups per row, 5 units apart, from x = -27.5 to 27.5. Items 0 to 11 sit at
            // y = 8 and items 12 to 22 at y = 13. For example, i = 13 (Meteorite) gives x = -27.5
            // + 5 = -22.5 and y = 8 + 5 = 13, still inside the floor's top edge at 16.
            GameObject pickup = Make("Pickup " + Items[i][0], null, -27.5f + 5 * (i % 12), 8 + 5 * (i / 12));
            Circle(pickup, 0.5f, true);
            Interactable item = pickup.AddComponent<Interactable>();
            // ItemManager counts under itemName, so it must match the names the scripts read. The
            // display name reuses the same string.
            item.item = new Item { itemName = Items[i][0] };
            item.displayName = Items[i][0];
            item.description = Items[i][1];
            // Look returns the renderer, and its sprite becomes the picture shown in the splash
            // text.
            item.displaySprite = Look(pickup, Items[i][0]).sprite;
            item.splashTextPrefab = splash;
        }
        // The tag "Cursed shrine" sends Interactable.Interact down the curse-menu path. That path
        // reads none of the item fields, so none are set.
        GameObject shrine = Make("Cursed Shrine", null, -6, -6, "Cursed shrine");
        Look(shrine, "cursed shrine");
        Box(shrine, 1.5f, 1.5f, true);
        shrine.AddComponent<Interactable>();
        GameObject wall = Make("Wall", null, 6, -6, "Wall");
        // Put on ObstacleLayer so it falls inside level.obstacleLayer. Its collider is solid, not
        // a trigger.
        wall.layer = ObstacleLayer;
        Look(wall, "wall");
        Box(wall, 2, 2, false);
        GameObject exit = Make("Exit", null, 0, -13);
        Look(exit, "stairs");
        Box(exit, 2, 2, true);
        // Leaving through the stairs loads "Stage" again, and the ItemManager from the first load
        // keeps the counts.
        exit.AddComponent<StageLoader>().stageToLoad = "Stage";
    }

    /// <summary>
    /// Builds the player template: movement, health with the prefabs its item effects spawn, dash,
    /// interact, teleport, the blade and shield effects, and the sword. It returns the template for
    /// PlayerSpawn.
    /// </summary>
    static GameObject PlayerPrefab(Transform prefabs, GameObject splash)
    {
        GameObject player = Make("Player", prefabs, tag: "Player");
        SpriteRenderer sprite = Look(player, "player");
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1, false);
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        control move = player.AddComponent<control>();
        move.animator = animator;
        move.spriteRenderer = sprite;

        PlayerHealth health = player.AddComponent<PlayerHealth>();
        // What the GlassHeart becomes once it breaks, with the name, description and sprite shown
        // in the splash.
        health.itemBroken = new Item { itemName = "BrokenGlassHeart" };
        health.displaySpriteBroken = new Sprite("broken glass heart");
        health.displayNameBroken = "Broken Glass Heart";
        health.descriptionBroken = "It saved you once";
        health.splashTextPrefab = splash;
        health.defaultColor = Color.white;
        health.angryColor = new Color(1, 0.3f, 0.3f);
        health.spriteRenderer = sprite;
        health.hitSound = new AudioClip();
        health.PlayerObject = player.transform;
        // Interactable.CreateCurse reads these two arrays pairwise by index. Cursing "DamageUp"
        // (index 0) gives "CursedDamage", and "HealthUp" (index 1) gives "CursedHP", so both
        // arrays must keep the same order and length.
        health.CurseableItems = Curseable;
        health.CursedItems = new[] { "CursedDamage", "CursedHP" };
        GameObject cactus = Make("Cactus", prefabs);
        Look(cactus, "cactus");
        Circle(cactus, 1.5f, true);
        cactus.AddComponent<CactusDamage>();
        health.cactusPrefab = cactus;
        health.meteoritePrefab = Meteorite(prefabs);
        // Tagged "ForceField", unlike the other effect templates, which stay "Untagged".
        GameObject mindShield = Make("Mind Shield", prefabs, tag: "ForceField");
        Look(mindShield, "mind shield");
        Circle(mindShield, 1.5f, true);
        health.mindShieldPrefab = mindShield;

        player.AddComponent<PlayerDash>().animator = animator;
        player.AddComponent<PlayerInteract>();
        player.AddComponent<PlayerTeleport>();
        GameObject spinningBlade = Make("Spinning Blade", prefabs);
        // The script starts disabled on the template.
        spinningBlade.AddComponent<BladeSpeen>().enabled = false;
        // The blade sits 2 units right of the Spinning Blade object it belongs to.
        GameObject blade = Make("Blade", spinningBlade.transform, 2, 0);
        Look(blade, "blade");
        Circle(blade, 0.5f, true);
        blade.AddComponent<SmolBladeDamage>();
        player.AddComponent<Blades>().spinningBladePrefab = spinningBlade;
        GameObject shield = Make("Shield", prefabs);
        GameObject plate = Make("Shield Plate", shield.transform, 2, 0, "Shield");
        Look(plate, "shield");
        Box(plate, 1, 1, true);
        // DestroyWhat is the parent Shield object, not the plate carrying this script.
        plate.AddComponent<ShieldDestroy>().DestroyWhat = shield;
        SpawnShields shields = player.AddComponent<SpawnShields>();
        shields.shield = shield;
        shields.Spawner = player;

        // The sword turns toward the mouse; swings are spawned at a point that does not turn with it.
        GameObject pivot = Make("Sword Pivot", player.transform);
        Animator swordAnimator = pivot.AddComponent<Animator>();
        pivot.AddComponent<SwordTurner>().swordAnimator = swordAnimator;
        Look(Make("Sword", pivot.transform, 0, -1), "sword");
        GameObject swing = Make("Swing", prefabs);
        Look(swing, "swing");
        // A radius of 2 with its centre 2.5 units up covers from 0.5 to 4.5 units above the
        // swing's origin along its up axis.
        Circle(swing, 2, true).offset = new Vector2(0, 2.5f);
        swing.AddComponent<SwordHit>();
        SwordControl sword = pivot.AddComponent<SwordControl>();
        sword.prefabToSpawn = swing;
        // A child of the player, not of the pivot.
        sword.spawnTransform = Make("Sword Spawn", player.transform).transform;
        sword.animationControler = swordAnimator;
        return player;
    }

    /// <summary>
    /// Builds the meteor template. An AudioSource holds its two clips, and an animator calls its
    /// methods by name.
    /// </summary>
    static GameObject Meteorite(Transform prefabs)
    {
        GameObject meteor = Make("Meteorite", prefabs);
        Look(meteor, "meteorite");
        Circle(meteor, 1.5f, true);
        Meteorite script = meteor.AddComponent<Meteorite>();
        script.audioSource = meteor.AddComponent<AudioSource>();
        script.meteorSFX = new AudioClip();
        script.meteorFallSFX = new AudioClip();
        Animator animation = meteor.AddComponent<Animator>();
        // The events fire at 0.1, 0.8 and 1.2 in that order, so the fall comes first, then the
        // explosion sound, with DestroyMeteor last.
        animation.AddEvent(0.1f, "MeteorFall");
        animation.AddEvent(0.8f, "ExplodeSFX");
        animation.AddEvent(1.2f, "DestroyMeteor");
        return meteor;
    }

    static GameObject SplashTextPrefab(Transform prefabs)
    {
        // An 800 by 300 panel: title at y = 100, subtitle at 0 and picture at -100, each relative
        // to the panel.
        GameObject splash = MakeUi("Splash Text", prefabs, 0, 0, 800, 300);
        SplashText text = splash.AddComponent<SplashText>();
        text.titleText = MakeUi("Title", splash.transform, 0, 100, 800, 80).AddComponent<TextMeshProUGUI>();
        text.subtitleText = MakeUi("Subtitle", splash.transform, 0, 0, 800, 60).AddComponent<TextMeshProUGUI>();
        text.splashImage = Image(MakeUi("Picture", splash.transform, 0, -100, 100, 100), "none");
        return splash;
    }

    static GameObject Bullet(Transform prefabs, string name, string tag)
    {
        GameObject bullet = Make(name, prefabs, tag: tag);
        // The sprite name is the object name in lower case, for example "red bullet".
        Look(bullet, name.ToLower());
        bullet.AddComponent<Rigidbody2D>();
        Circle(bullet, 0.25f, true);
        return bullet;
    }

    static GameObject Enemy(Transform prefabs, string name, string tag, float size)
    {
        GameObject enemy = Make(name, prefabs, tag: tag);
        Look(enemy, name.ToLower());
        enemy.AddComponent<Rigidbody2D>();
        // A square solid collider of the given side: 1.5 for both ordinary enemies, 3 for the
        // boss.
        Box(enemy, size, size, false);
        return enemy;
    }

    static GameObject TurretEnemy(Transform prefabs, GameObject red)
    {
        GameObject enemy = Enemy(prefabs, "Turret Enemy", "Enemy", 1.5f);
        enemy.AddComponent<EnemyHealth>().maxHealth = 10;
        Turret turret = enemy.AddComponent<Turret>();
        turret.bulletPrefab = red;
        turret.shootingPoint = Head(enemy, "turret head", 0.8f);
        // Only this enemy's MoveTowardsPlayer is given its turret; the shotgun enemy's is left
        // unset.
        enemy.AddComponent<MoveTowardsPlayer>().turret = turret;
        return enemy;
    }

    // A head that turns to the player: its up looks at the player, so the shooting point's right is turned to it.
    static Transform Head(GameObject enemy, string look, float reach)
    {
        GameObject head = Make("Head", enemy.transform);
        Look(head, look);
        head.AddComponent<PlayerTrackingTurret>();
        // The point sits reach units along the head's local up: 0.8 for the turret, 1.5 for the
        // boss.
        GameObject point = Make("Shooting Point", head.transform, 0, reach);
        point.transform.localRotation = Quaternion.Euler(0, 0, 90);
        return point.transform;
    }

    static GameObject ShotgunEnemy(Transform prefabs, GameObject red, GameObject purple)
    {
        GameObject enemy = Enemy(prefabs, "Shotgun Enemy", "Enemy", 1.5f);
        enemy.AddComponent<EnemyHealth>().maxHealth = 10;
        enemy.AddComponent<MoveTowardsPlayer>();
        TurretShotgun shotgun = enemy.AddComponent<TurretShotgun>();
        shotgun.redBulletPrefab = red;
        shotgun.purpleBulletPrefab = purple;
        // Fixed 0.8 units right of the enemy's centre, on the enemy itself rather than on a
        // turning head.
        shotgun.shootingPoint = Make("Shooting Point", enemy.transform, 0.8f, 0).transform;
        enemy.AddComponent<TurretSpeen>().rotationSpeed = 45;
        return enemy;
    }

    static GameObject Boss(Transform prefabs, GameObject red, GameObject purple)
    {
        GameObject boss = Enemy(prefabs, "Boss", "Boss", 3);
        GameObject bar = Make("Boss Health Bar", prefabs);
        Look(bar, "bar frame");
        // With the pivot at (-2, 2.5) and the fill 2 units right of it, the fill's centre lands at
        // (0, 2.5) in the bar's space.
        GameObject pivot = Make("Pivot", bar.transform, -2, 2.5f);
        Look(Make("Fill", pivot.transform, 2, 0), "bar fill");
        bar.AddComponent<BossHealthBar>().pivotPoint = pivot;
        BossEnemy enemy = boss.AddComponent<BossEnemy>();
        enemy.healthBarPrefab = bar;
        enemy.explosion = Make("Explosion", prefabs);
        Look(enemy.explosion, "explosion");
        enemy.Glyph = Make("Glyph", prefabs);
        Look(enemy.Glyph, "glyph");
        BossShooting shooting = boss.AddComponent<BossShooting>();
        shooting.redBulletPrefab = red;
        shooting.purpleBulletPrefab = purple;
        shooting.shootingPoint = Head(boss, "boss head", 1.5f);
        // Only the boss sets moveSpeed; the other enemies keep the default.
        boss.AddComponent<MoveTowardsPlayer>().moveSpeed = 3;
        return boss;
    }

    static GameObject Pillar(Transform prefabs)
    {
        // The icon template for the map carries a Button and a MapImageHandle. PillarDisplay gets
        // its Image as mapImagePrefab.
        GameObject image = MakeUi("Pillar Image", prefabs, 0, 0, 6, 6);
        Image icon = Image(image, "pillar icon");
        image.AddComponent<Button>();
        image.AddComponent<MapImageHandle>();
        GameObject pillar = Make("Pillar", prefabs);
        PillarDisplay display = pillar.AddComponent<PillarDisplay>();
        display.mapImagePrefab = icon;
        display.ObjSprite = Make("Pillar Sprite", pillar.transform);
        Look(display.ObjSprite, "pillar");
        display.ActivePillar = new Sprite("pillar");
        // Two sprites: one while the pillar is unused, one after it has been used.
        display.DedPillar = new Sprite("used pillar");
        return pillar;
    }

    // A room of 40x40 inside the 50x50 that the level keeps for it; its path point lies in the margin.
    static GameObject Room(Transform prefabs, string name, GameObject[] enemies, int count, GameObject key, GameObject pillar)
    {
        GameObject room = Make(name, prefabs);
        Look(room, "room floor");
        Box(room, 40, 40, true);
        // A child trigger the same 40 by 40 as the room, tagged "RoomTrigger".
        Box(Make("RoomTrigger", room.transform, tag: "RoomTrigger"), 40, 40, true);
        // At y = -23 the point lies 3 units below the room's bottom edge at -20, inside the 5-unit
        // margin.
        Make("Path", room.transform, 0, -23);
        Room script = room.AddComponent<Room>();
        // The midpoints of the top, right, bottom and left edges of the 40 by 40 room, so doors[0]
        // to doors[3] follow that order.
        float[][] sides = { new[] { 0f, 20f }, new[] { 20f, 0f }, new[] { 0f, -20f }, new[] { -20f, 0f } };
        script.doors = new GameObject[sides.Length];
        for (int i = 0; i < sides.Length; i++)
        {
            GameObject door = Make("Door " + (i + 1), room.transform, sides[i][0], sides[i][1], "Door");
            Look(door, "door");
            // Solid 4 by 4 colliders. DoorController.Awake switches collider and sprite off,
            // because doors start open.
            Box(door, 4, 4, false);
            door.AddComponent<DoorController>();
            script.doors[i] = door;
        }
        script.spawnPoints = new[]
        {
            Make("Spawn 1", room.transform, -8, 8).transform, Make("Spawn 2", room.transform, 8, 8).transform,
            Make("Spawn 3", room.transform, 0, -8).transform,
        };
        script.enemyPrefabs = enemies;
        script.numberOfEnemiesToSpawn = count;
        script.keyPrefab = key;
        script.pillarPrefab = pillar;
        return room;
    }

    static GameObject CursedUi(Transform mainCamera)
    {
        // Built as an inactive child of the main camera. Interactable activates it by name.
        GameObject ui = Make("CursedUI", mainCamera);
        ui.SetActive(false);
        CursedUIScript script = ui.AddComponent<CursedUIScript>();
        script.curseableItems = Curseable;
        // Sprites are made from Curseable in the same order, so itemSprites[i] goes with
        // curseableItems[i], as UpdateButtons expects.
        script.itemSprites = System.Array.ConvertAll(Curseable, name => new Sprite(name));
        // Two buttons for the two curseable items, so each held curseable item gets a button and
        // UpdateButtons hides the rest.
        script.curseButtons = new CurseButton[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject button = MakeUi("Curse " + (i + 1), ui.transform, -3 + 6 * i, 0, 4, 4);
            CurseButton curse = button.AddComponent<CurseButton>();
            curse.spriteToSet = Image(button, "none");
            button.AddComponent<Button>().onClick.AddListener(curse.CurseClick);
            script.curseButtons[i] = curse;
        }
        GameObject letGo = MakeUi("Let go", ui.transform, 0, -4, 4, 1);
        Image(letGo, "let go button");
        CloseUI close = letGo.AddComponent<CloseUI>();
        close.UI = ui;
        letGo.AddComponent<Button>().onClick.AddListener(close.CloseUI_NOW);
        return ui;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool ui = false)
    {
        // UI objects get a RectTransform at creation, which lets MakeUi cast transform below.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.tag = tag;
        // false keeps local values rather than world ones. A null parent leaves the object at the
        // scene root, so the position set next is then a world position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject MakeUi(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = Make(name, parent, x, y, ui: true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static SpriteRenderer Look(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite);
        return renderer;
    }

    static Image Image(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }
}
