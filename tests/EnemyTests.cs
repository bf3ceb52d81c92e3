/*
 * Tests player spawning and enemy flight by stepping a Scene frame by frame through PlayerLoop,
 * then checking positions, timings, shot counts and how the pool reuses objects. xUnit builds a
 * new class instance for every test, so each constructor clears the loop and creates a fresh
 * Scene, and no objects carry over between tests. Enemies are launched through Fly, in the same
 * order a wave spawner uses. RunUntil measures how long a flight takes, and Near compares points
 * within 0.01 units. Most timing checks use narrow ranges around a path length divided by the
 * enemy's speed.
 */
using System;
using System.Linq;
using DG.Tweening;
using ICode;
using UnityEngine;
using Xunit;

public class PlayerSpawnTests
{
    /// <summary>
    /// The first row expects PlayerPlane3 to use prefab slot 2. The second row casts 7, a value
    /// outside the named types, and expects slot 0, the first prefab.
    /// </summary>
    [Theory]
    [InlineData(PlayerType.PlayerPlane3, 2)]
    [InlineData((PlayerType)7, 0)]
    public void TheChosenPlaneIsSpawnedAtItsPrefabsPositionHalfASecondAfterStart(PlayerType chosen, int slot)
    {
        PlayerLoop.Clear();
        // The plane is chosen before the Scene is built, so its components see the choice when
        // they start.
        Singleton<GameDataSingleton>.Instance.setSelectPlayerType(chosen);
        Scene scene = new Scene();
        // After 0.48 s there is still no player. Another 0.04 s brings the total to 0.52 s, past
        // the half-second delay, and the player then exists.
        Scene.Run(0.48f);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));

        Scene.Run(0.04f);
        GameObject prefab = scene.gameDataManager.Playerprefab[slot];
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Unity adds "(Clone)" to the name of an instantiated copy, so the name shows which prefab
        // slot was used.
        Assert.Equal(prefab.name + "(Clone)", player.name);
        Assert.Equal(prefab.transform.position, player.transform.position);
    }
}

public class EnemyTests
{
    readonly Scene scene;

    public EnemyTests()
    {
        PlayerLoop.Clear();
        Singleton<GameDataSingleton>.Instance.setCurrentDifficult(Level_Difficult.Normal);
        scene = new Scene();
        // One frame lets the scene's own start-up run before any test body.
        Scene.Run(Scene.DeltaTime);
    }

    // As a wave spawner does: spawn, let its Start run, then Init and StartMove.
    EnemyDefinition Fly(EnemyDefinition prefab, EnemyPath path, int index)
    {
        EnemyDefinition enemy = scene.Spawn(prefab, path.singlePath[0]);
        // This frame runs the new enemy's Start before Init.
        // EachKindReadsItsEntryForTheDifficultySetBeforeItsStart depends on this order.
        Scene.Run(Scene.DeltaTime);
        enemy.Init();
        enemy.StartMove(path, index);
        return enemy;
    }

    /// <summary>
    /// Steps one frame at a time until done returns true or 60 s of game time pass, then returns
    /// the elapsed time. The cap stops a condition that never comes true from hanging the test. The
    /// result can overshoot the exact moment by up to one frame.
    /// </summary>
    static float RunUntil(Func<bool> done)
    {
        float start = Time.time;
        while (!done() && Time.time - start < 60)
        {
            PlayerLoop.Frame(Scene.DeltaTime);
        }
        return Time.time - start;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A tolerance of 0.01 absorbs float drift in tweened positions. The message prints both
        // vectors when the check fails.
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void EachKindReadsItsEntryForTheDifficultySetBeforeItsStart()
    {
        Singleton<GameDataSingleton>.Instance.setCurrentDifficult(Level_Difficult.Hard);
        // All four kinds are spawned while the difficulty is Hard. The next frame runs their
        // Start.
        EnemyDefinition[] enemies = new[] { scene.small1, scene.middle1, scene.boss1, scene.tower1 }.Select(e => scene.Spawn(e, Vector3.zero)).ToArray();
        Scene.Run(Scene.DeltaTime);
        // Switching to Easy before Init while still expecting the Hard values shows that the
        // difficulty is read at Start, not at Init.
        Singleton<GameDataSingleton>.Instance.setCurrentDifficult(Level_Difficult.Easy);
        foreach (EnemyDefinition enemy in enemies)
        {
            enemy.Init();
        }

        GameDataManager data = scene.gameDataManager;
        GameDataEditor.GDESmallEnemyData small = data.getSmallEnemyData("smallplane1");
        Assert.Equal((small.HardHP, small.SPEED, small.ANGLESPEED, small.SCORE),
            (enemies[0].getEnemyHp(), enemies[0].getEnemySpeed(), enemies[0].getEnemyAngleSpeed(), enemies[0].getScore()));
        GameDataEditor.GDEMiddleEnemyData middle = data.getMiddleEnemyData("middleplane1");
        Assert.Equal((middle.HardHP, middle.SPEED, middle.SCORE), (enemies[1].getEnemyHp(), enemies[1].getEnemySpeed(), enemies[1].getScore()));
        GameDataEditor.GDETwoerEnemyData tower = data.getTowerEnemyData("Tower1");
        Assert.Equal((tower.HardHP, tower.ANGLESPEED, tower.SCORE), (enemies[3].getEnemyHp(), enemies[3].getEnemyAngleSpeed(), enemies[3].getScore()));

        GameDataEditor.GDEBossEnemyData boss = data.getBossEnemyData("boss1");
        // The boss keeps its plain HP at 0. Its health lives in the per-stage HardHP array, and
        // the total is that array's sum.
        Assert.Equal(0, enemies[2].getEnemyHp());
        Assert.Equal(boss.HardHP, enemies[2].getBossHP());
        Assert.Equal(boss.HardHP.Sum(), enemies[2].getTotalBossHP());
        Assert.Equal((boss.SPEED, boss.SCORE, boss.BOSSSUPPLYBULLET, boss.BOSSSUPPLYGEM),
            (enemies[2].getEnemySpeed(), enemies[2].getScore(), enemies[2].BossSupplyBullet, enemies[2].BossSupplyGem));
    }

    [Fact]
    public void EachTagReadsTheEntryOfItsKey()
    {
        GameDataManager data = scene.gameDataManager;
        // A prefab is built for every EnemyTag. The tag name's first letter picks the kind: S, M
        // or B, and any other letter gives -1 from IndexOf, which falls to TWOER. The rest of the
        // name is the table number, so a tag starting with M expects the score of "middleplane"
        // plus that remainder.
        foreach (EnemyTag tag in Enum.GetValues<EnemyTag>())
        {
            string number = tag.ToString().Substring(1);
            GameObject prefab = new GameObject(tag.ToString());
            // The prefab is made inactive before AddComponent, so Unity does not wake the
            // component on the prefab itself. Only the spawned copy runs.
            prefab.SetActive(false);
            EnemyDefinition definition = prefab.AddComponent<EnemyDefinition>();
            definition.enemyTag = tag;
            definition.enemyType = "SMBT".IndexOf(tag.ToString()[0]) switch {
                0 => EnemyType.SMALLENEMY, 1 => EnemyType.MIDDLEENEMY, 2 => EnemyType.BOSSENEMY, _ => EnemyType.TWOER
            };
            EnemyDefinition enemy = scene.Spawn(definition, Vector3.zero);
            Scene.Run(Scene.DeltaTime);
            enemy.Init();
            int expected = definition.enemyType switch {
                EnemyType.SMALLENEMY => data.getSmallEnemyData("smallplane" + number).SCORE,
                EnemyType.MIDDLEENEMY => data.getMiddleEnemyData("middleplane" + number).SCORE,
                EnemyType.BOSSENEMY => data.getBossEnemyData("boss" + number).SCORE,
                _ => data.getTowerEnemyData("Tower" + number).SCORE
            };
            // Only the score is compared, and the tag goes into the message so a failure names the
            // entry that was read wrongly.
            Assert.True(expected == enemy.getScore(), tag + " read the wrong entry");
        }
    }

    [Fact]
    public void SmallEnemyFliesItsSinglePathShootsOnceAndIsDespawnedAtTheEnd()
    {
        EnemyDefinition enemy = Fly(scene.small1, scene.singlePath, 0);
        // There is no shot by 0.9 s and exactly one by 2.1 s (0.9 + 1.2). The craft has moved
        // along -z from z 12 at its speed for those 2.1 s.
        Scene.Run(0.9f);
        Assert.Equal(0, enemy._shot.startedShots);
        Scene.Run(1.2f);
        Assert.Equal(1, enemy._shot.startedShots);
        Near(new Vector3(-4, 0, 12 - enemy.getEnemySpeed() * 2.1f), enemy.transform.position);

        // The whole flight ends between 5.6 and 5.8 s at the path's last point, (4,0,-12).
        Assert.InRange(RunUntil(() => !enemy.gameObject.activeSelf), 5.6f, 5.8f);
        Near(new Vector3(4, 0, -12), enemy.transform.position);
        // Getting the same instance back shows the craft was returned to the pool at the end of
        // its path.
        Assert.Same(enemy, scene.Spawn(scene.small1, Vector3.zero));
    }

    [Fact]
    public void ACraftDespawnedBeforeItsPathEndsIsNotShotNorDespawnedAgain()
    {
        EnemyDefinition enemy = Fly(scene.small1, scene.singlePath, 0);
        Scene.Run(0.5f);
        // The craft is despawned at 0.5 s, before its shot time. The following 8 s run past the
        // point where its path would have ended.
        scene.pool.Despawn(enemy.transform);
        Scene.Run(8);
        Assert.Equal(0, enemy._shot.startedShots);
        // Two spawns give different objects. If the pool had received this craft twice, the same
        // object would come back both times.
        Assert.NotSame(scene.Spawn(scene.small1, Vector3.zero), scene.Spawn(scene.small1, Vector3.zero));
    }

    [Fact]
    public void SmallEnemyOnAMultiPathEndsNearItsLastPointAndWobblesUnderTheAI()
    {
        EnemyDefinition enemy = Fly(scene.small2, scene.smallMultiPath, 1);
        ICodeBehaviour ai = enemy.GetComponent<ICodeBehaviour>();
        // The AI node is reached once the multi-path flight with index 1 has finished.
        RunUntil(() => ai.currentNode == "AI");
        Vector3 end = enemy.transform.position;
        Assert.InRange(end.x, 0, 2);
        Assert.InRange(end.z, 2, 4);

        // Banking is checked on childTrans at 0.5 s, 1.5 s and 2.1 s. It ends level, and the root
        // position has not changed from end.
        Scene.Run(0.5f);
        Assert.InRange(enemy.childTrans.localEulerAngles.z, 14, 15);
        Scene.Run(1);
        Assert.InRange(enemy.childTrans.localEulerAngles.z, -15, -14);
        Scene.Run(0.6f);
        Assert.Equal(Vector3.zero, enemy.childTrans.localEulerAngles);
        Assert.Equal(end, enemy.transform.position);
    }

    [Fact]
    public void ASmallEnemyWithoutABodyToBankStillHandsOverToTheAI()
    {
        // The body is removed on the prefab before spawning. The test checks that the hand-over to
        // the AI still happens.
        scene.small2.childTrans = null;
        EnemyDefinition enemy = Fly(scene.small2, scene.smallMultiPath, 1);
        ICodeBehaviour ai = enemy.GetComponent<ICodeBehaviour>();
        RunUntil(() => ai.currentNode == "AI");
        // RunUntil gives up after 60 s, so this line fails if the AI node was never reached.
        Assert.Equal("AI", ai.currentNode);
    }

    [Fact]
    public void TheAIsEventsShootAndSendTheCraftAlongItsExitPath()
    {
        EnemyDefinition enemy = Fly(scene.small2, scene.smallMultiPath, 1);
        ICodeBehaviour ai = enemy.GetComponent<ICodeBehaviour>();
        RunUntil(() => ai.currentNode == "AI");
        // EnemyShot starts a shot after a delay of between 0.48 and 0.52 s.
        ai.SendEvent("EnemyShot", null);
        Scene.Run(0.48f);
        Assert.Equal(0, enemy._shot.startedShots);
        Scene.Run(0.04f);
        Assert.Equal(1, enemy._shot.startedShots);

        Vector3 from = enemy.transform.position;
        Vector3[] exit = scene.smallMultiPath.multiPath;
        // After leave, the craft holds its position for 0.5 s while turning to face the first exit
        // point. It then flies multiPath and is despawned at the path's last point.
        ai.SendEvent("leave", null);
        Scene.Run(0.5f);
        Assert.Equal(from, enemy.transform.position);
        Assert.Equal(Quaternion.LookRotation(exit[0] - from), enemy.transform.rotation);
        RunUntil(() => !enemy.gameObject.activeSelf);
        Near(exit[exit.Length - 1], enemy.transform.position);
    }

    [Fact]
    public void ADespawnedCraftIsResetAndRespondsOnceWhenSpawnedAgain()
    {
        EnemyDefinition enemy = Fly(scene.small2, scene.smallMultiPath, 1);
        ICodeBehaviour ai = enemy.GetComponent<ICodeBehaviour>();
        RunUntil(() => ai.currentNode == "AI");
        Scene.Run(0.5f);
        // Despawning puts the AI back to Idle and levels the bank.
        scene.pool.Despawn(enemy.transform);
        Assert.Equal("Idle", ai.currentNode);
        Assert.Equal(Vector3.zero, enemy.childTrans.localEulerAngles);

        // The respawned craft is the same instance. A single leave then starts exactly one tween,
        // so the event reacts only once.
        Assert.Same(enemy, Fly(scene.small2, scene.smallMultiPath, 1));
        int tweens = DOTween.TotalPlayingTweens();
        ai.SendEvent("leave", null);
        Assert.Equal(tweens + 1, DOTween.TotalPlayingTweens());
    }

    [Fact]
    public void MiddleEnemyEntersAtSpeedSixThenLoopsItsThirdPathAnimatedAndShooting()
    {
        EnemyDefinition enemy = Fly(scene.middle1, scene.middlePath, 0);
        Animation animation = enemy.killable.EnemyAnimation;
        Scene.Run(0.5f);
        // Half a second in, the craft has moved from z 14 to z 11, 3 units, which is speed 6.
        Near(new Vector3(0, 0, 11), enemy.transform.position);
        // Entry: 6 units, then 7.21 along multiPath, both at speed 6.
        Assert.InRange(RunUntil(() => animation.isPlaying), 1.7f, 1.8f);
        // By the time the animation starts, the craft has fired once and reached (0,0,4), where
        // its loop begins.
        Assert.Equal(1, enemy._shot.startedShots);
        Near(new Vector3(0, 0, 4), enemy.transform.position);

        // Each loop of thirdPath is 10.82 units long and starts again from its start.
        float loop = 10.8167f / enemy.getEnemySpeed();
        // One second plus a frame into the loop, the distance from the loop's start is about one
        // speed's worth, checked to one decimal place.
        Scene.Run(1 + Scene.DeltaTime);
        float distance = (enemy.transform.position - new Vector3(0, 0, 4)).magnitude;
        Assert.Equal(enemy.getEnemySpeed(), distance, 1);
        // A full loop later the distance is the same, which shows each loop restarts from its
        // start. The craft stays active and fires no second shot.
        Scene.Run(loop);
        Assert.Equal(distance, (enemy.transform.position - new Vector3(0, 0, 4)).magnitude, 1);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(1, enemy._shot.startedShots);
    }

    [Fact]
    public void MiddleEnemyOnASinglePathIsDespawnedAtItsEnd()
    {
        EnemyDefinition enemy = Fly(scene.middle1, scene.singlePath, 0);
        // The craft covers the single path's 27.31 units at its own speed and must be despawned
        // within 0.05 s after that time. The animation never starts on this path.
        Assert.InRange(RunUntil(() => !enemy.gameObject.activeSelf), 27.31f / enemy.getEnemySpeed(), 27.31f / enemy.getEnemySpeed() + 0.05f);
        Assert.False(enemy.killable.EnemyAnimation.isPlaying);
    }

    [Fact]
    public void ARespawnedMiddleEnemyNoLongerFliesItsOldLoop()
    {
        EnemyDefinition enemy = Fly(scene.middle1, scene.middlePath, 0);
        RunUntil(() => enemy.killable.EnemyAnimation.isPlaying);
        scene.pool.Despawn(enemy.transform);

        Assert.Same(enemy, Fly(scene.middle1, scene.singlePath, 0));
        RunUntil(() => !enemy.gameObject.activeSelf);
        // One second after the new flight ends, the craft is still at the single path's end. This
        // shows the old loop tweens no longer move it.
        Scene.Run(1);
        Near(new Vector3(4, 0, -12), enemy.transform.position);
    }

    [Fact]
    public void BossPlaysItsMusicShootsOnceAfterItsEntryAndAlternatesItsLoopsAtTwiceItsSpeed()
    {
        EnemyDefinition boss = Fly(scene.boss1, scene.bossPath, 0);
        AudioSource music = scene.soundManager.GetComponent<AudioSource>();
        // The boss's clip starts on the sound manager's AudioSource as soon as the boss flies.
        Assert.True(music.isPlaying);
        Assert.Same(boss.BossClip, music.clip);

        // The first gun starts between 7/6 s and 0.05 s after that.
        Assert.InRange(RunUntil(() => boss._BossShot[0].startedShots > 0), 7 / 6f, 7 / 6f + 0.05f);
        Scene.Run(0.5f);
        // Half a second later z is 9 minus twice the speed times 0.5, which means the loops run at
        // double speed.
        Near(new Vector3(0, 0, 9 - boss.getEnemySpeed() * 2 * 0.5f), boss.transform.position);

        float left = 0, right = 0;
        // Because of short-circuiting, right is only updated once left has gone negative. The wait
        // ends when the boss has swung past x 3.99 after first passing below zero.
        RunUntil(() => (left = Math.Min(left, boss.transform.position.x)) < 0 && (right = Math.Max(right, boss.transform.position.x)) > 3.99f);
        Assert.Equal(-4, left, 2);
        Assert.Equal(4, right, 2);
        Scene.Run(10);
        // Ten more seconds leave the first gun at one shot and the second at none, and the boss
        // stays active.
        Assert.Equal(new[] { 1, 0 }, boss._BossShot.Select(s => s.startedShots));
        Assert.True(boss.gameObject.activeSelf);
    }
}
