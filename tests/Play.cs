// Helpers: the tests type lines as a player would, through the levels as example/ lays them out. The
// stand-in's state is shared, so the tests run one at a time.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly StringWriter said = new();

    protected Play()
    {
        Console.SetOut(said);
        PlayerPrefs.file = Path.GetTempFileName();
        Input.touches = new Touch[0];
        Input.acceleration = default;
        Screen.sleepTimeout = 0;
    }

    // Runs typed lines as the host does; returns what they printed.
    protected string Run(params string[] lines)
    {
        int from = said.GetStringBuilder().Length;
        foreach (var line in lines) Host.Run(line);
        return said.ToString().Substring(from);
    }

    protected static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    protected static T Get<T>(string name) where T : Component => (T)Find(name).GetComponent(typeof(T));
    protected static List<GameObject> All(string name) => Engine.objects.Where(o => o.name.StartsWith(name)).ToList();

    // The race after its first frame, the player's car moved off the lanes where no traffic reaches it.
    protected Player Race()
    {
        Host.Start(1);
        Run("wait 1");
        var player = Get<Player>("Player car");
        player.transform.position = new Vector3(5, 0, player.transform.position.z);
        return player;
    }

    protected static Enemy Car(Player player, float lane, float ahead)
    {
        var car = MonoBehaviour.Instantiate(player.allCars[0], new Vector3(lane, 0, player.transform.position.z + ahead), Quaternion.identity);
        return (Enemy)car.GetComponent(typeof(Enemy));
    }
}
