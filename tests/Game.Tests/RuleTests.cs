/*
 * Each test checks one game rule: most start a stage, drive input through scripted Run commands,
 * spawn prefabs, then assert on item counts, health, defeat events, cameras or clone counts. The
 * pathfinding test builds its grid directly and needs no stage.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void ItemCountsStartAtZeroAndNeverGoBelowIt()
    {
        StartStage();
        Assert.Equal(0, Items.GetItemCount("Nothing"));
        Items.PickUpItem(new Item { itemName = "Coffee" });
        // Removing three from a count of one must clamp to zero, not leave minus two.
        Items.RemoveItems("Coffee", 3);
        Assert.Equal(0, Items.GetItemCount("Coffee"));
        Items.IncreaseItemCount("Coffee", 2);
        // After the clamp, adding two starts again from zero.
        Assert.Equal(2, Items.GetAllItems()["Coffee"]);
    }

    [Fact]
    public void AnEnemyIsDefeatedOnceHoweverManyHitsLandInItsLastFrame()
    {
        StartStage();
        Items.IncreaseItemCount("FrostRelic", 1);
        EnemyHealth enemy = Spawn(EnemyPrefab(0), 20, 20).GetComponent<EnemyHealth>();
        int defeats = 0;
        enemy.OnDefeated += () => defeats++;
        enemy.TakeDamage(9);
        Assert.Equal(0, defeats);
        // These two hits land in the same frame, before the wait lets the defeat settle, yet the
        // defeat must fire only once.
        enemy.TakeDamage(5);
        enemy.TakeDamage(5);
        Run("wait 0.1");
        Assert.Equal(1, defeats);
        Assert.Equal(3, Count("Spinning Blade(Clone)"));
    }

    [Fact]
    public void ADashWaitsForItsCooldownWhichDashCooldownDownShortens()
    {
        StartStage();
        // The second dash comes right after the first, so the cooldown is still running.
        Run("wait 0.5", "hold D+LeftShift 0.3", "hold D+LeftShift 0.1");
        Assert.False(Player.GetComponent<PlayerDash>().CheckDash());
        // Three of these items must shorten the cooldown enough that a dash 0.2 seconds later is
        // allowed.
        Items.IncreaseItemCount("DashCooldownDown", 3);
        Run("hold D 0.2", "hold D+LeftShift 0.1");
        Assert.True(Player.GetComponent<PlayerDash>().CheckDash());
    }

    [Fact]
    public void PurpleBulletsMissADashingPlayer()
    {
        StartStage();
        Run("wait 0.5", "hold D+LeftShift 0.05");
        // The bullet spawns on the player mid-dash, so health must stay at 6.
        Spawn(BulletPrefab(true), Player.transform.position.x, 0);
        Run("hold D 0.05");
        Assert.Equal(6, Health.GetCurrentHealth());
        Run("wait 0.5");
        // The dash has ended, so the same shot now costs one health.
        Spawn(BulletPrefab(true), Player.transform.position.x, 0);
        Run("wait 0.1");
        Assert.Equal(5, Health.GetCurrentHealth());
    }

    [Fact]
    public void TheSwordDealsAtLeastOneDamage()
    {
        StartStage();
        // This changes the prefab itself, so the enemy spawned next starts at 1.5 health.
        EnemyPrefab(0).GetComponent<EnemyHealth>().maxHealth = 1.5f;
        GameObject enemy = Spawn(EnemyPrefab(0), 0, -4);
        Items.IncreaseItemCount("NukeJuice", 5);
        Run("click 0 -4", "wait 0.4");
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(enemy != null);
        Run("click " + enemy.transform.position.x + " " + enemy.transform.position.y, "wait 0.1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void PathsGoAroundWallsAndFailWithNoWayThrough()
    {
        Pathfinding pathfinding = new Pathfinding(5, 5);
        // The wall fills column 2 except its top cell, so (2,4) is the only gap.
        for (int y = 0; y < 4; y++) pathfinding.SetNodeNotWalkable(2, y);
        List<PathNode> path = pathfinding.FindPath(0, 0, 4, 0);
        Assert.Equal((0, 0), (path[0].x, path[0].y));
        Assert.Equal((4, 0), (path[path.Count - 1].x, path[path.Count - 1].y));
        Assert.Contains(path, node => node.x == 2 && node.y == 4);
        Assert.All(path, node => Assert.True(node.isWalkable));
        // With only straight moves, going through (2,4) takes 13 nodes, so a count of 9 needs
        // diagonal steps.
        Assert.Equal(9, path.Count);
        pathfinding.SetNodeNotWalkable(2, 4);
        Assert.Null(pathfinding.FindPath(0, 0, 4, 0));
    }

    [Fact]
    public void PausingClosesTheMap()
    {
        StartStage();
        Run("press M");
        Assert.True(GameObject.Find("Map").GetComponent<Camera>().enabled);
        Run("press Escape");
        Assert.False(GameObject.Find("Map").GetComponent<Camera>().enabled);
        Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void AShieldLastsOneBulletForEachShieldItem()
    {
        StartStage();
        Items.IncreaseItemCount("Shield", 2);
        Spawn(EnemyPrefab(0), 20, 20).GetComponent<EnemyHealth>().TakeDamage(10);
        Run("wait 0.1");
        Transform plate = Object.FindObjectsOfType<ShieldDestroy>()[0].transform;
        // The bullet spawns one unit left of a shield plate.
        Spawn(BulletPrefab(false), plate.position.x - 1, plate.position.y);
        Run("wait 0.1");
        Assert.Equal(3, Count("Shield(Clone)"));
        Spawn(BulletPrefab(false), plate.position.x - 1, plate.position.y);
        Run("wait 0.1");
        // The second bullet removes one more shield clone.
        Assert.Equal(2, Count("Shield(Clone)"));
    }
}
