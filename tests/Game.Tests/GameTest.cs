using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes on the one engine: it starts from a reset, a seed and the menu.
public abstract class GameTest
{
    // With this seed no room covers the start, and "Room 002" (an ordinary room) lies at (-60.3, 12.1).
    protected const int Seed = 3;

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Engine.Execute));

    protected static void StartStage(int seed = Seed)
    {
        Scenes.Register();
        Engine.Reset();
        Random.InitState(seed);
        SceneManager.LoadScene("Menu");
        Run("click Play", "wait 0.3");
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static PlayerHealth Health => Object.FindObjectOfType<PlayerHealth>();
    protected static ItemManager Items => ItemManager.Instance;

    protected static void PlaceAt(GameObject go, float x, float y) => go.transform.position = new Vector3(x, y, 0);

    protected static GameObject RoomNamed(string name) => GameObject.Find(name);

    // The game's own prefabs, reached through the objects that hold them.
    protected static GameObject EnemyPrefab(int i) => Object.FindObjectOfType<RoomMovement>().alwaysAppearRooms[0].GetComponent<Room>().enemyPrefabs[i];
    protected static GameObject BulletPrefab(bool purple) => purple ? EnemyPrefab(1).GetComponent<TurretShotgun>().purpleBulletPrefab : EnemyPrefab(0).GetComponent<Turret>().bulletPrefab;

    protected static GameObject Spawn(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    protected static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith(name));
}
