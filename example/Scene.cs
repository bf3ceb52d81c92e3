/*
 * Builds the objects the scripts expect: a pool, the data manager with three player prefabs, a
 * sound manager, four enemy paths and five enemy prefabs. The pool and the managers are created
 * inactive, given their fields and components, and only then activated, so their Awake already
 * sees those values. The enemy prefabs are never activated, so only the copies that Spawn makes
 * through the pool wake. Run advances the player loop in fixed 0.02-second frames.
 */
using ICode;
using PathologicalGames;
using UnityEngine;

// The scene the scripts expect, built as Unity would load it: objects get their fields before they
// wake, and prefabs are inactive so that only their pooled copies wake.
public class Scene
{
    public const float DeltaTime = 0.02f;

    public SpawnPool pool;
    public GameDataManager gameDataManager;
    public SoundManager soundManager;
    public EnemyPath singlePath;
    public EnemyPath smallMultiPath;
    public EnemyPath middlePath;
    public EnemyPath bossPath;
    public EnemyDefinition small1;
    public EnemyDefinition small2;
    public EnemyDefinition middle1;
    public EnemyDefinition boss1;
    public EnemyDefinition tower1;

    public Scene()
    {
        // SpawnPool's Awake registers the pool under poolName, so the name is set before SetActive
        // wakes it.
        pool = Load<SpawnPool>("PoolManager");
        pool.poolName = "myPool";
        pool.gameObject.SetActive(true);

        gameDataManager = Load<GameDataManager>("GameDataManager");
        // FindGameObjectWithTag skips inactive objects, so this tag becomes findable only after
        // the activation below.
        gameDataManager.gameObject.tag = "GameDataManager";
        // Inactive, tagged Player and in PlayerType order; the tag lookup never returns them while
        // they stay inactive.
        gameDataManager.Playerprefab = new[] {
            Prefab("PlayerPlane1", new Vector3(-2, 0, -8)), Prefab("PlayerPlane2", new Vector3(0, 0, -8)), Prefab("PlayerPlane3", new Vector3(2, 0, -8))
        };
        gameDataManager.gameObject.SetActive(true);

        soundManager = Load<SoundManager>("SoundManager");
        // PlayBGM plays through GetComponent<AudioSource>, so the source has to be on this object.
        soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.gameObject.SetActive(true);

        singlePath = Path("01EnemyPath", false, new Vector3(-4, 0, 12), new Vector3(-4, 0, 4), new Vector3(4, 0, -4), new Vector3(4, 0, -12));
        smallMultiPath = Path("00EnemyPath1_1", true, new Vector3(-6, 0, 12), new Vector3(-3, 0, 6), new Vector3(0, 0, 4));
        // Path sets only the single path; the other arrays are set afterwards and stay null where
        // they are not set.
        smallMultiPath.multiPath = new[] { new Vector3(6, 0, 8), new Vector3(10, 0, 14) };
        middlePath = Path("02MiddlePath", true, new Vector3(0, 0, 14), new Vector3(0, 0, 8));
        middlePath.multiPath = new[] { new Vector3(3, 0, 6), new Vector3(0, 0, 4) };
        middlePath.thirdPath = new[] { new Vector3(-3, 0, 6), new Vector3(0, 0, 8), new Vector3(3, 0, 6) };
        bossPath = Path("03BossPath", true, new Vector3(0, 0, 16), new Vector3(0, 0, 9));
        bossPath.multiPath = new[] { new Vector3(0, 0, 7) };
        bossPath.thirdPath = new[] { new Vector3(-4, 0, 7) };
        bossPath.fourthPath = new[] { new Vector3(4, 0, 7) };

        small1 = Enemy("S1", EnemyType.SMALLENEMY, EnemyTag.S1);
        // Added while the prefab is inactive, so nothing wakes; Instantiate points a copy's public
        // fields that refer into the prefab at the copy's own components.
        small1._shot = small1.gameObject.AddComponent<UbhShotCtrl>();

        small2 = Enemy("S2", EnemyType.SMALLENEMY, EnemyTag.S2);
        small2.gameObject.AddComponent<ICodeBehaviour>();
        small2._shot = small2.gameObject.AddComponent<UbhShotCtrl>();
        // Parented so that Instantiate copies the child too and remaps childTrans to the copy's
        // child.
        small2.childTrans = new GameObject("S2Body").transform;
        small2.childTrans.parent = small2.transform;

        middle1 = Enemy("M1", EnemyType.MIDDLEENEMY, EnemyTag.M1);
        middle1.killable = middle1.gameObject.AddComponent<Killable>();
        middle1.killable.EnemyAnimation = middle1.gameObject.AddComponent<Animation>();
        middle1._shot = middle1.gameObject.AddComponent<UbhShotCtrl>();

        boss1 = Enemy("B1", EnemyType.BOSSENEMY, EnemyTag.B1);
        // Instantiate clones this array and remaps each element, so each boss copy gets its own
        // two controllers.
        boss1._BossShot = new[] { boss1.gameObject.AddComponent<UbhShotCtrl>(), boss1.gameObject.AddComponent<UbhShotCtrl>() };
        // The clip lies outside the prefab, so every copy shares this one clip.
        boss1.BossClip = new AudioClip { name = "BossClip" };

        tower1 = Enemy("T1", EnemyType.TWOER, EnemyTag.T1);
    }

    /// <summary>
    /// Deactivating before AddComponent defers the component's Awake and OnEnable to a later
    /// SetActive(true).
    /// </summary>
    static T Load<T>(string name) where T : MonoBehaviour
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject.AddComponent<T>();
    }

    static GameObject Prefab(string name, Vector3 position)
    {
        GameObject prefab = new GameObject(name);
        prefab.tag = "Player";
        prefab.transform.position = position;
        prefab.SetActive(false);
        return prefab;
    }

    static EnemyPath Path(string pathName, bool isMultiPath, params Vector3[] singlePath)
    {
        EnemyPath path = new GameObject(pathName).AddComponent<EnemyPath>();
        path.pathName = pathName;
        path.isMultiPath = isMultiPath;
        path.singlePath = singlePath;
        return path;
    }

    static EnemyDefinition Enemy(string name, EnemyType type, EnemyTag tag)
    {
        EnemyDefinition enemy = Load<EnemyDefinition>(name);
        enemy.enemyType = type;
        enemy.enemyTag = tag;
        return enemy;
    }

    // As the wave spawner does: a pooled copy at the start of its path. Init and StartMove follow
    // once its Start has run.
    public EnemyDefinition Spawn(EnemyDefinition prefab, Vector3 position)
    {
        // The copy is placed and then activated, so its Awake and OnEnable run inside this call
        // and its Start on the next frame.
        return pool.Spawn(prefab.gameObject, position, Quaternion.identity).GetComponent<EnemyDefinition>();
    }

    public static void Run(float seconds)
    {
        // Seconds are rounded to whole frames: Run(1) is 50 frames, and Run(0.01) runs none,
        // because 0.5 rounds to even, giving 0.
        for (int frame = 0; frame < System.Math.Round(seconds / DeltaTime); frame++)
        {
            PlayerLoop.Frame(DeltaTime);
        }
    }
}
