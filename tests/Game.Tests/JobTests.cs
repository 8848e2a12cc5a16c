/*
 * Drives the whole game through Engine commands and checks its rules one job at a time. Most facts
 * call StartStage for a fresh, seeded stage, then change item counts, health or prefab fields
 * directly, spawn prefabs beside the player, and advance the engine with hold, wait, click and
 * press commands before checking positions, counts, item tallies or the text that show and map
 * print. Job01 checks that Play clears items and restores six health, which every later StartStage
 * relies on. The facts share one engine and the item and health singletons, so they run one at a
 * time. Walking distances in later facts assume the speed of about 10 units a second that Job02
 * checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, played from the start.
public class JobTests : GameTest
{
    /// <summary>
    /// Starts from the bare menu without StartStage, so that items and health can be changed before
    /// Play: after Play has loaded the Stage scene, 2 Rage must have become 0 and health 3 must be
    /// back at 6.
    /// </summary>
    [Fact]
    public void Job01_PlayStartsTheStageWithClearedItemsAndFullHealth()
    {
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene("Menu");
        Items.IncreaseItemCount("Rage", 2);
        SavedStats.Instance.SetPlayerHealth(3);
        Assert.Contains("scene Stage", Run("click Play", "wait 0.1", "show"));
        Assert.Equal(0, Items.GetItemCount("Rage"));
        Assert.Equal(6, Health.GetCurrentHealth());
    }

    [Fact]
    public void Job02_MovementIsScaledByItemsLimitedOnDiagonalsAndFacesLeft()
    {
        StartStage();
        // One second of holding D must carry the player about 10 units (9.5 to 10.2), the walking
        // speed that later distances assume.
        Run("hold D 1");
        Assert.InRange(Player.transform.position.x, 9.5f, 10.2f);
        Items.IncreaseItemCount("SpeedUp", 2);
        Items.IncreaseItemCount("CursedHP", 1);
        Run("hold A+W 0.5");
        // With two SpeedUp and one CursedHP the speed is 10.4, and up-left input gives each
        // component 0.8 of it, so the velocity must be (-8.32, 8.32) to three decimals and the
        // sprite must face left.
        Vector2 velocity = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-0.8f * 10.4f, velocity.x, 3);
        Assert.Equal(0.8f * 10.4f, velocity.y, 3);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Player.GetComponent<Animator>().GetBool("Walking"));
    }

    [Fact]
    public void Job03_TheCameraEasesAfterThePlayer()
    {
        StartStage();
        Run("hold D 1");
        float camera = GameObject.Find("Main Camera").transform.position.x;
        // After one second of walking right, the camera has moved past x = 1 but lags at least
        // half a unit behind the player; one more second brings it level with the player to one
        // decimal.
        Assert.InRange(camera, 1, Player.transform.position.x - 0.5f);
        Run("wait 1");
        Assert.Equal(Player.transform.position.x, GameObject.Find("Main Camera").transform.position.x, 1);
    }

    [Fact]
    public void Job04_DashIsFastAndSlowsTimeWithSlowdownDash()
    {
        StartStage();
        Items.IncreaseItemCount("DashUp", 5);
        Items.IncreaseItemCount("SlowdownDash", 1);
        Run("wait 0.3", "hold D+LeftShift 0.1");
        // Five DashUp and one SlowdownDash: while the dash runs, time runs at 0.9, and it is back
        // at 1 once the dash has ended 0.3 s later.
        Assert.True(Player.GetComponent<Animator>().GetBool("Dashing"));
        Assert.Equal(0.9f, Time.timeScale, 3);
        Run("hold D 0.3");
        Assert.False(Player.GetComponent<Animator>().GetBool("Dashing"));
        Assert.Equal(1f, Time.timeScale);
        // 0.4 s of walking is 4 units; the dash adds 20 units a second for its 0.2 s.
        Assert.InRange(Player.transform.position.x, 7.5f, 8.6f);
        // Ten or more slow time to a tenth, not to a stop: the dash still ends.
        Items.IncreaseItemCount("SlowdownDash", 10);
        // With 11 SlowdownDash the second dash drops time to 0.1, and 2 s of walking must still
        // see it back at 1.
        Run("wait 1.3", "hold D+LeftShift 0.1");
        Assert.Equal(0.1f, Time.timeScale, 3);
        Run("hold D 2");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job05_TheSwordHitsAndKnocksBackEnemiesAndCutsRedBullets()
    {
        StartStage();
        GameObject enemy = Spawn(EnemyPrefab(0), 0, -4);
        GameObject bullet = Spawn(BulletPrefab(false), -0.5f, -3);
        Items.IncreaseItemCount("Baguette", 2);
        Items.IncreaseItemCount("Coffee", 2);
        // The turret stands 4 units below the player and the red shot sits half a unit left of the
        // line between them, so the click at (0, -4) swings the sword across both.
        Run("click 0 -4");
        Transform swing = Object.FindObjectsOfType<SwordHit>().Single().transform;
        // Two Baguette make the swing 1.2 wide.
        Assert.Equal(1.2f, swing.localScale.x, 3);
        Run("wait 0.1");
        // Within 0.1 s the shot is cut and the turret is pushed below y = -4.2; 0.3 s later the
        // swing is gone and the knockback has stopped.
        Assert.True(bullet == null);
        Assert.True(enemy.transform.position.y < -4.2f);
        Run("wait 0.3");
        Assert.Empty(Object.FindObjectsOfType<SwordHit>());
        Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
        // Four DamageUp make the second swing fatal.
        Items.IncreaseItemCount("DamageUp", 4);
        Run("click 0 -4", "wait 0.1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void Job06_ShotsCostHeartsThenDeathReloadsTheStage()
    {
        StartStage();
        Spawn(BulletPrefab(false), 0, 0);
        // A shot spawned on the player costs one half heart: health goes from 6 to 5 and the
        // hearts show a half-heart image.
        Assert.Contains("image half heart", Run("wait 0.1", "show Hearts"));
        Assert.Equal(5, Health.GetCurrentHealth());
        // A second shot within the next second does no harm; 1.6 s after the first hit a third one
        // does, and with one HealthUp health 4 shows as four heart images.
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 1");
        Assert.Equal(5, Health.GetCurrentHealth());
        Run("wait 0.6");
        Items.IncreaseItemCount("HealthUp", 1);
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        Assert.Equal(4, Health.GetCurrentHealth());
        Assert.Equal(4, Object.FindObjectsOfType<Image>().Count(i => i.name == "Heart(Clone)"));
        // Heal(-3) takes health 4 down to 1, so the next shot is fatal: the player object is
        // replaced, HealthUp is cleared and health is 6 again.
        Health.Heal(-3);
        GameObject before = Player;
        ShowName();
        Run("wait 1.6");
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.2");
        Assert.True(before == null);
        Assert.Equal(0, Items.GetItemCount("HealthUp"));
        Assert.Equal(6, Health.GetCurrentHealth());
        ShowName();
        Assert.Contains("text \"Coffee\" alpha 0.5", Run("wait 0.5", "show Splash"));

        // A death while a name shows leaves the next name free to show.
        void ShowName()
        {
            Object.Instantiate(Health.splashTextPrefab);
            SplashText.EnqueueSplashText("Coffee", "Swing faster", null);
        }
    }

    [Fact]
    public void Job07_HammerTimeAndGlassHeartsSaveThePlayer()
    {
        StartStage();
        Items.IncreaseItemCount("HammerTime", 1);
        Items.IncreaseItemCount("DamageUp", 2);
        Health.Heal(-5);
        // At health 1 a fatal shot is taken by HammerTime: it is used up, both DamageUp become
        // CursedDamage and health returns to the maximum.
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        Assert.Equal(0, Items.GetItemCount("HammerTime"));
        Assert.Equal(0, Items.GetItemCount("DamageUp"));
        Assert.Equal(2, Items.GetItemCount("CursedDamage"));
        Assert.Equal(Health.GetMaxHealth(), Health.GetCurrentHealth());

        // The 1.6 s wait outlasts the time after a hit in which, as Job06 shows, a shot does no
        // harm.
        Run("wait 1.6");
        Items.IncreaseItemCount("GlassHeart", 2);
        // Heal(1 - current) sets health to exactly 1 whatever it was; with two GlassHeart the shot
        // leaves health at 2 and turns them into one BrokenGlassHeart and one HalfHealthUp.
        Health.Heal(1 - Health.GetCurrentHealth());
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        Assert.Equal(2, Health.GetCurrentHealth());
        Assert.Equal(0, Items.GetItemCount("GlassHeart"));
        Assert.Equal(1, Items.GetItemCount("BrokenGlassHeart"));
        Assert.Equal(1, Items.GetItemCount("HalfHealthUp"));
        // The broken heart's name is in the splash 1.3 s after the hit.
        Assert.Contains("text \"Broken Glass Heart\"", Run("wait 1.2", "show Splash"));

        Run("wait 0.4");
        Items.IncreaseItemCount("GlassHeart", 1);
        Health.Heal(1 - Health.GetCurrentHealth());
        // A single GlassHeart at health 1 keeps the same player object alive at 1 and adds a
        // second BrokenGlassHeart.
        GameObject before = Player;
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        Assert.True(before != null);
        Assert.Equal(1, Health.GetCurrentHealth());
        Assert.Equal(0, Items.GetItemCount("GlassHeart"));
        Assert.Equal(2, Items.GetItemCount("BrokenGlassHeart"));
    }

    [Fact]
    public void Job08_HitsBringRageCactusMeteorsAndAMindShield()
    {
        StartStage();
        Items.IncreaseItemCount("Rage", 1);
        Items.IncreaseItemCount("LEGO", 2);
        Items.IncreaseItemCount("Meteorite", 2);
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        // One hit with one Rage sets rage to 4 and tints the player angryColor, two LEGO grow the
        // Cactus to scale 1.2, and two Meteorite bring two meteorites that are gone 1.5 s later.
        Assert.Equal(4, Health.GetRage());
        Assert.Equal(Health.angryColor, Player.GetComponent<SpriteRenderer>().color);
        Assert.Equal(1.2f, GameObject.Find("Cactus(Clone)").transform.localScale.x, 3);
        Assert.Equal(2, Count("Meteorite(Clone)"));
        Run("wait 1.5");
        Assert.Equal(0, Count("Meteorite(Clone)"));
        // maxHealth is changed on the prefab, so the next spawn copies it: at 5, one swing kills
        // the turret; at 2, the turret with the cactus moved onto it outlasts 1.5 s but not 2.5 s.
        EnemyPrefab(0).GetComponent<EnemyHealth>().maxHealth = 5;
        GameObject turret = Spawn(EnemyPrefab(0), 0, -4);
        Run("click 0 -4", "wait 0.1");
        Assert.True(turret == null);
        EnemyPrefab(0).GetComponent<EnemyHealth>().maxHealth = 2;
        turret = Spawn(EnemyPrefab(0), 30, 30);
        PlaceAt(GameObject.Find("Cactus(Clone)"), 30, 30);
        Run("wait 1.5");
        Assert.True(turret != null);
        Run("wait 1");
        Assert.True(turret == null);

        StartStage();
        // In a new stage, one Peace raises a ForceField after a hit, and a shot spawned 4 units
        // left of the player removes both itself and the shield within 0.3 s.
        Items.IncreaseItemCount("Peace", 1);
        Spawn(BulletPrefab(false), 0, 0);
        Run("wait 0.1");
        GameObject shield = GameObject.FindGameObjectWithTag("ForceField");
        Assert.NotNull(shield);
        GameObject bullet = Spawn(BulletPrefab(false), -4, 0);
        Run("wait 0.3");
        Assert.True(bullet == null && shield == null);
    }

    [Fact]
    public void Job09_EnemiesFollowKeepTheirDistanceAndShoot()
    {
        StartStage();
        // Spawned 8 units right of the player, the turret closes to 5.5 within 0.5 s with its Head
        // turned 80 to 100 degrees, then stays between 4.9 and 5.3 for the next second.
        GameObject turret = Spawn(EnemyPrefab(0), 8, 0);
        Run("wait 0.5");
        Assert.Equal(5.5f, turret.transform.position.x, 1);
        Assert.InRange(turret.transform.Find("Head").rotation.zAngle, 80, 100);
        Run("wait 1");
        Assert.InRange(turret.transform.position.x, 4.9f, 5.3f);
        // After 1.5 s either a shot has hit or one is still in flight.
        Assert.True(Health.GetCurrentHealth() < 6 || Count("Red Bullet(Clone)") > 0);

        StartStage();
        Items.IncreaseItemCount("Homework", 2);
        GameObject shotgun = Spawn(EnemyPrefab(1), 0, 8);
        // 0.6 s at 2.8125 units a second is 1.6875, so y must lie within 0.1 of 6.3125.
        Run("wait 0.6");
        // Two Homework slow the enemy to 5 x 0.75 x 0.75 units a second.
        Assert.InRange(shotgun.transform.position.y, 8 - 0.6f * 2.8125f - 0.1f, 8 - 0.6f * 2.8125f + 0.1f);
        Run("wait 0.5");
        // By 1.1 s it has fired seven red shots and turned to 45 x 1.1 = 49.5 degrees, compared
        // after rounding both to whole degrees.
        Assert.Equal(7, Count("Red Bullet(Clone)"));
        Assert.Equal(45 * 1.1f, shotgun.transform.rotation.zAngle, 0);
    }

    [Fact]
    public void Job10_BulletsEndOnWallsAndHomeworkSpeedsThem()
    {
        StartStage();
        Items.IncreaseItemCount("Homework", 2);
        // A purple shot far from the player moves at 12.5 units a second in x with two Homework,
        // and is gone 0.85 s after it was spawned.
        GameObject bullet = Spawn(BulletPrefab(true), 20, 20);
        Run("wait 0.1");
        Assert.Equal(12.5f, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Run("wait 0.75");
        Assert.True(bullet == null);
        // A red shot spawned at (3, -6) is gone within 0.2 s.
        GameObject toWall = Spawn(BulletPrefab(false), 3, -6);
        Run("wait 0.2");
        Assert.True(toWall == null);
    }

    [Fact]
    public void Job11_ARoomLocksUntilEveryEnemyIsDownThenGivesAKeyAndAPillar()
    {
        StartStage();
        Items.IncreaseItemCount("Pillar", 1);
        GameObject room = RoomNamed("Room 002");
        GameObject door = room.transform.Find("Door 1").gameObject;
        // With Seed, Room 002 lies at (-60.3, 12.1), so (-44, 12) puts the player 16.3 units east
        // of its centre: within 0.1 s Door 1 is shown and solid with one enemy present, and 2.1 s
        // later there are three.
        PlaceAt(Player, -44, 12);
        Run("wait 0.1");
        Assert.True(door.GetComponent<SpriteRenderer>().enabled && door.GetComponent<Collider2D>().enabled);
        Assert.Single(Object.FindObjectsOfType<EnemyHealth>());
        Run("wait 2.1");
        EnemyHealth[] enemies = Object.FindObjectsOfType<EnemyHealth>();
        Assert.Equal(3, enemies.Length);
        enemies[0].TakeDamage(10);
        enemies[1].TakeDamage(10);
        Run("wait 0.1");
        // Two of the three down leaves the door shut; the third opens it, and the key and, thanks
        // to one Pillar, a pillar appear exactly at the room's position.
        Assert.True(door.GetComponent<SpriteRenderer>().enabled);
        enemies[2].TakeDamage(10);
        Run("wait 0.1");
        Assert.False(door.GetComponent<SpriteRenderer>().enabled || door.GetComponent<Collider2D>().enabled);
        Assert.Equal(room.transform.position, GameObject.Find("Key(Clone)").transform.position);
        Assert.Equal(room.transform.position, GameObject.Find("Pillar(Clone)").transform.position);
    }

    [Fact]
    public void Job12_TheBossShowsItsBarAttacksAndLeavesBombAndGlyph()
    {
        StartStage();
        GameObject room = RoomNamed("Room 001");
        Assert.NotNull(room.GetComponent<Room>().enemyPrefabs[0].GetComponent<BossEnemy>());
        // Room 001's first enemy prefab carries BossEnemy; 16 below its centre the player starts
        // the room, and 0.2 s later the boss exists.
        PlaceAt(Player, room.transform.position.x, room.transform.position.y - 16);
        Run("wait 0.2");
        BossEnemy boss = Object.FindObjectOfType<BossEnemy>();
        // Standing 6 below the boss brings up its health bar; one swing leaves the bar's Pivot at
        // 0.97 of its width, checked to two decimals.
        PlaceAt(Player, boss.transform.position.x, boss.transform.position.y - 6);
        Run("wait 0.1");
        GameObject bar = GameObject.Find("Boss Health Bar(Clone)");
        Assert.NotNull(bar);
        Run("click " + boss.transform.position.x + " " + boss.transform.position.y, "wait 0.1");
        Assert.Equal(0.97f, bar.transform.Find("Pivot").localScale.x, 2);
        Run("wait 10.5");
        // The boss's head has turned its aimed shots to the player.
        Transform aim = boss.GetComponent<BossShooting>().shootingPoint;
        // Both vectors have length 1, so a distance under 0.3 between them means an angle under
        // about 17 degrees.
        Assert.True(Vector2.Distance(aim.right, (Player.transform.position - aim.position).normalized) < 0.3f);
        Assert.True(Count("Red Bullet(Clone)") + Count("Purple Bullet(Clone)") > 0);
        // One Bomb and one Landmine make the boss's death leave an Explosion and a Glyph; the bar
        // goes with the boss and the door opens.
        Items.IncreaseItemCount("Bomb", 1);
        Items.IncreaseItemCount("Landmine", 1);
        boss.TakeDamage(100);
        Run("wait 0.1");
        Assert.True(boss == null && bar == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.NotNull(GameObject.Find("Glyph(Clone)"));
        Assert.False(room.transform.Find("Door 1").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void Job13_KillsSpinBladesThatHurtAndRaiseShieldsThatBulletsWearDown()
    {
        StartStage();
        Items.IncreaseItemCount("FrostRelic", 2);
        Items.IncreaseItemCount("Shield", 1);
        // Killing one turret far from the player with two FrostRelic and one Shield gives four
        // Spinning Blades and three Shields.
        Spawn(EnemyPrefab(0), 20, 20).GetComponent<EnemyHealth>().TakeDamage(10);
        Run("wait 0.1");
        Assert.Equal(4, Count("Spinning Blade(Clone)"));
        Assert.Equal(3, Count("Shield(Clone)"));
        Transform plate = Object.FindObjectsOfType<ShieldDestroy>()[0].transform;
        // A red shot spawned one unit left of the first shield plate takes one shield away.
        Spawn(BulletPrefab(false), plate.position.x - 1, plate.position.y);
        Run("wait 0.1");
        Assert.Equal(2, Count("Shield(Clone)"));
        // A turret 2 units above the player with its movement off is gone within 2.5 s, and 7 s
        // later no blade or shield is left.
        GameObject enemy = Spawn(EnemyPrefab(0), 0, 2);
        enemy.GetComponent<MoveTowardsPlayer>().enabled = false;
        Run("wait 2.5");
        Assert.True(enemy == null);
        Run("wait 7");
        Assert.Equal(0, Count("Spinning Blade(Clone)") + Count("Shield(Clone)"));
    }

    [Fact]
    public void Job14_TheLevelPlacesRoomsApartMarksObstaclesAndDrawsCorridors()
    {
        StartStage();
        // After 1.5 s the printed map must contain C, O and @.
        string map = Run("wait 1.5", "map");
        Assert.Contains("C", map);
        Assert.Contains("O", map);
        Assert.Contains("@", map);
        // Five rooms are found by their RoomTrigger colliders; no two may touch, and each room's
        // Path point must lie on a corridor tile, read as the single entry of a 1 x 1 x 1 block at
        // that cell.
        BoxCollider2D[] rooms = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.CompareTag("RoomTrigger")).ToArray();
        Assert.Equal(5, rooms.Length);
        Tilemap corridors = GameObject.Find("Corridors").GetComponent<Tilemap>();
        foreach (BoxCollider2D room in rooms)
        {
            Assert.DoesNotContain(rooms, other => other != room && room.IsTouching(other));
            Vector3Int path = corridors.WorldToCell(room.transform.parent.Find("Path").position);
            Assert.NotNull(corridors.GetTilesBlock(new BoundsInt(path, new Vector3Int(1, 1, 1)))[0]);
        }
    }

    [Fact]
    public void Job15_APillarsMapImageTakesThePlayerThereOnce()
    {
        StartStage();
        Items.IncreaseItemCount("Pillar", 1);
        // As in Job11, standing at (-44, 12) starts Room 002; after 2.2 s all three enemies are
        // out, and killing them at once makes the room give its pillar.
        PlaceAt(Player, -44, 12);
        Run("wait 2.2");
        foreach (EnemyHealth enemy in Object.FindObjectsOfType<EnemyHealth>()) enemy.TakeDamage(10);
        PlaceAt(Player, 0, 0);
        Run("wait 0.1");
        GameObject pillar = GameObject.Find("Pillar(Clone)");
        // M opens the map with the pillar's image and turns the main camera off; a click at Room
        // 002's centre moves the player onto the pillar, marks it used and turns the camera back
        // on.
        Assert.Contains("Pillar Image(Clone)", Run("press M", "show Map Canvas"));
        Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Run("click -60.3 12.1");
        Assert.Equal(pillar.transform.position, Player.transform.position);
        Assert.Equal("used pillar", pillar.transform.Find("Pillar Sprite").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        // A used pillar's image no longer shows on the map.
        Assert.DoesNotContain("Pillar Image(Clone)", Run("press M", "show Map Canvas"));
    }

    [Fact]
    public void Job16_PauseStopsTimeAndTheButtonResumes()
    {
        StartStage();
        // Escape pauses: time stops, the Back to game button appears, and dash and sword are
        // turned off; M while paused leaves the map camera off.
        Run("press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Back to game"));
        Assert.False(Player.GetComponent<PlayerDash>().enabled);
        Assert.False(Object.FindObjectOfType<SwordControl>().enabled);
        Run("press M");
        Assert.False(GameObject.Find("Map").GetComponent<Camera>().enabled);
        // The button undoes all of it.
        Run("click Back to game");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Back to game"));
        Assert.True(Player.GetComponent<PlayerDash>().enabled);
    }

    [Fact]
    public void Job17_APickupIsCountedAndItsNameFadesInAndOut()
    {
        StartStage();
        // Walking 0.8 s up and 0.25 s left, about 8 and 2.5 units, reaches the Coffee pickup; E
        // counts one Coffee and removes the pickup.
        Run("hold W 0.8", "hold A 0.25", "press E");
        Assert.Equal(1, Items.GetItemCount("Coffee"));
        Assert.Null(GameObject.Find("Pickup Coffee"));
        // The name is half faded in 0.5 s later, and the description shows 1 s after that.
        Assert.Contains("text \"Coffee\" alpha 0.5", Run("wait 0.5", "show Splash"));
        Assert.Contains("text \"Swing faster\"", Run("wait 1", "show Splash"));
        // Holding R for 5.1 s rebuilds the stage, as Job20 shows, so the same walk takes a pickup
        // again and its name shows again; 7 s later the splash has faded to alpha 0.
        Run("hold R 5.1", "wait 0.1", "hold W 0.8", "hold A 0.25", "press E");
        Assert.Contains("text \"Coffee\" alpha 0.5", Run("wait 0.5", "show Splash"));
        Assert.Contains("alpha 0", Run("wait 7", "show Splash"));
    }

    [Fact]
    public void Job18_TheShrineCursesOneHeldItemOnce()
    {
        StartStage();
        Items.IncreaseItemCount("DamageUp", 1);
        // Holding A and S for 0.75 s and pressing E opens the shrine, which stops time; with
        // DamageUp the only item held, Curse 1 shows its image and no Curse 2 appears.
        Run("hold A+S 0.75", "press E");
        Assert.Equal(0f, Time.timeScale);
        string menu = Run("show CursedUI");
        Assert.Matches("Curse 1 .*image DamageUp", menu);
        Assert.DoesNotContain("Curse 2", menu);
        // Choosing it turns the DamageUp into CursedDamage and restarts time; after that, E with
        // another item held opens nothing.
        Run("click Curse 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Items.GetItemCount("DamageUp"));
        Assert.Equal(1, Items.GetItemCount("CursedDamage"));
        Items.IncreaseItemCount("HealthUp", 1);
        Run("press E");
        Assert.Null(GameObject.Find("CursedUI"));

        StartStage();
        // In a new stage, Let go closes the shrine and time runs again.
        Run("hold A+S 0.75", "press E", "click Let go");
        Assert.Null(GameObject.Find("CursedUI"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job19_TheExitLoadsANewStageKeepingHealthAndItems()
    {
        StartStage();
        Items.IncreaseItemCount("Coffee", 2);
        // A hit takes health to 5; 1.2 s of walking down reaches the exit, after which the player
        // object is new but health 5 and both Coffee carry over.
        Spawn(BulletPrefab(false), 0, 0);
        GameObject before = Player;
        Run("wait 0.1", "hold S 1.2", "wait 0.2");
        Assert.True(before == null);
        Assert.NotNull(Player);
        Assert.Equal(5, Health.GetCurrentHealth());
        Assert.Equal(2, Items.GetItemCount("Coffee"));
    }

    [Fact]
    public void Job20_HoldingRBuildsTheStageAgain()
    {
        StartStage();
        // After half a second walking right, 4 s of R leaves the player away from the origin; 1.1
        // s more, 5.1 s in all, rebuilds the stage and puts the player back at the origin,
        // compared by Vector3's approximate Equals.
        Run("hold D 0.5", "hold R 4");
        Assert.NotEqual(Vector3.zero, Player.transform.position);
        Run("hold R 1.1", "wait 0.1");
        Assert.Equal(Vector3.zero, Player.transform.position);
    }
}
