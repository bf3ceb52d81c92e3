/*
 * Takes the plane and difficulty names from the command line, stores them on the
 * GameDataSingleton, builds the Scene and runs one frame, then prints the keys read from the four
 * enemy tables and the pickup scores. It spawns one pooled copy of each enemy prefab, runs a
 * frame, and calls Init and StartMove on the copies. It then runs frames to 24 seconds while
 * sending the AI graph's events for S2, and last prints the player and each enemy's state.
 */
using System;
using System.Linq;
using GameDataEditor;
using ICode;
using UnityEngine;

// The program's start, playing the Unity host's part: sets the menu's choices, loads the scene, spawns
// one enemy of each kind as the wave spawners would, runs the frames and prints what the objects hold.
public static class Program
{
    public static int Main(string[] args)
    {
        // Names must match exactly, case included, so the Enum.Parse calls below cannot fail;
        // "easy" or "0", which Enum.Parse would accept, end with exit code 2.
        if (args.Length != 2 || !Enum.GetNames(typeof(PlayerType)).Contains(args[0]) || !Enum.GetNames(typeof(Level_Difficult)).Contains(args[1]))
        {
            Console.Error.WriteLine("usage: Example PlayerPlane1|PlayerPlane2|PlayerPlane3 Easy|Normal|Hard");
            return 2;
        }
        // The choices go in before the Scene is built, since building it activates the loaded
        // objects and runs their Awake.
        GameDataSingleton game = Singleton<GameDataSingleton>.Instance;
        game.setSelectPlayerType(Enum.Parse<PlayerType>(args[0]));
        game.setCurrentDifficult(Enum.Parse<Level_Difficult>(args[1]));

        Scene scene = new Scene();
        // Run(DeltaTime) is one frame, as Round(0.02 / 0.02) = 1, and it gives the active objects
        // their Start before the tables are read.
        Scene.Run(Scene.DeltaTime);
        GameDataManager data = scene.gameDataManager;
        Console.WriteLine("Tables loaded: small to " + data.getSmallEnemyData(GDEItemKeys.SmallEnemy_smallplane11).Key
            + ", middle to " + data.getMiddleEnemyData(GDEItemKeys.MiddleEnemy_middleplane10).Key
            + ", boss to " + data.getBossEnemyData(GDEItemKeys.BossEnemy_boss8).Key
            + ", tower to " + data.getTowerEnemyData(GDEItemKeys.TwoerEnemy_Tower3).Key
            + "; pickup scores Gem1 " + data.Gem1Score + ", Gem2 " + data.Gem2Score + ", Gem3 " + data.Gem3Score
            + ", Life " + data.LifeScore + ", Bomb " + data.BombScore + ", Bullet " + data.BulletScore);

        // Each copy starts at the first point of its path; the tower has no path and gets a fixed
        // spot.
        EnemyDefinition small1 = scene.Spawn(scene.small1, scene.singlePath.singlePath[0]);
        EnemyDefinition small2 = scene.Spawn(scene.small2, scene.smallMultiPath.singlePath[0]);
        EnemyDefinition middle1 = scene.Spawn(scene.middle1, scene.middlePath.singlePath[0]);
        EnemyDefinition boss1 = scene.Spawn(scene.boss1, scene.bossPath.singlePath[0]);
        EnemyDefinition tower1 = scene.Spawn(scene.tower1, new Vector3(5, 0, 5));
        // This frame gives the copies, woken inside Spawn, their Start before Init.
        Scene.Run(Scene.DeltaTime);
        small1.Init();
        small1.StartMove(scene.singlePath, 0);
        small2.Init();
        small2.StartMove(scene.smallMultiPath, 1);
        middle1.Init();
        middle1.StartMove(scene.middlePath, 0);
        boss1.Init();
        boss1.StartMove(scene.bossPath, 0);
        tower1.Init();

        // The AI graph's part: a shot once its node is reached, and the order to leave two seconds on.
        ICodeBehaviour ai = small2.GetComponent<ICodeBehaviour>();
        // Holds -1 until S2 reaches its node, then the time to send leave, then float.MaxValue so
        // that neither branch fires again. If the node is seen at 5.00 s, leave goes on the first
        // frame at or past 7.00; the summed 0.02 steps can push that one frame later.
        float leaveAt = -1;
        // Time.time is about 0.04 here after two frames, so roughly 1,198 more frames run.
        while (Time.time < 24)
        {
            Scene.Run(Scene.DeltaTime);
            if (ai.currentNode == "AI" && leaveAt < 0)
            {
                Console.WriteLine(Time.time.ToString("F2") + "s: S2 reached its AI node; EnemyShot sent");
                ai.SendEvent("EnemyShot", null);
                leaveAt = Time.time + 2;
            }
            else if (leaveAt > 0 && Time.time >= leaveAt)
            {
                Console.WriteLine(Time.time.ToString("F2") + "s: leave sent to S2");
                ai.SendEvent("leave", null);
                leaveAt = float.MaxValue;
            }
        }

        // The lookup returns only active objects and the Player prefabs stay inactive, so none of
        // them is found here; with no match it gives null.
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Console.WriteLine("Player: " + player.gameObject.name + " at " + player.position);
        foreach (EnemyDefinition enemy in new[] { small1, small2, middle1, boss1, tower1 })
        {
            string hp = enemy.enemyType == EnemyType.BOSSENEMY
                ? "phases " + string.Join("/", enemy.getBossHP()) + " total " + enemy.getTotalBossHP() : enemy.getEnemyHp().ToString();
            // Bosses hold their controllers in _BossShot and the others one _shot; a null
            // controller counts as 0.
            UbhShotCtrl[] shots = enemy._BossShot ?? new[] { enemy._shot };
            Console.WriteLine(enemy.enemyTag + ": HP " + hp + ", speed " + enemy.getEnemySpeed() + ", score " + enemy.getScore()
                + ", at " + enemy.transform.position + (enemy.gameObject.activeSelf ? ", active" : ", despawned")
                + ", shots started " + string.Join("/", shots.Select(s => s == null ? 0 : s.startedShots)));
        }
        Console.WriteLine("S2 AI node: " + ai.currentNode + "; M1 animation playing: " + middle1.killable.EnemyAnimation.isPlaying);
        AudioSource music = scene.soundManager.GetComponent<AudioSource>();
        Console.WriteLine("Music: " + music.clip?.name + (music.isPlaying ? " playing" : " stopped"));
        return 0;
    }
}
