/*
 * Sets up and moves one pooled enemy. Awake works out its data key from enemyTag, and Init loads
 * that type's stats once, choosing HP by difficulty. StartMove then chains DOTween path tweens
 * whose completion callbacks pass control to the next leg, the ICode state machine, the shot
 * controllers or the pool despawn. ICode events "leave" and "EnemyShot" reach ICodeEventReceiver,
 * which OnEnable subscribes and OnDisable removes; OnDisable also resets the FSM node, the boss
 * shot flag and the child tilt so a pooled instance can be reused. currentEnemyPath, set by
 * StartMove, is read again by the leave handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;
using GameDataEditor;
using DG.Tweening;
using ICode;
using UnityEngine.UI;

/// <summary>
/// Enemy definition.
/// 由於敵機有一次性死亡動畫，因此敵機本體上不能掛wave同步獨立回收功能，因此wave下的敵機生成由各路徑的SourceSpawner管理
/// </summary>
public class EnemyDefinition : MonoBehaviour {
    /// <summary>
    /// The type of the enemy.
    /// </summary>
    public EnemyType enemyType;
    /// <summary>
    /// The enemy tag.
    /// </summary>
    public EnemyTag enemyTag;

    /// <summary>
    /// if the plane is supply? true:supply else encounter
    /// </summary>
    public bool isSupply;
    /// <summary>
    /// The shot.
    /// </summary>
    public UbhShotCtrl _shot;
    /// <summary>
    /// Only element 0 is started here, in BossPlaneSecondPath, once per spawn.
    /// </summary>
    public UbhShotCtrl[] _BossShot;
    public AudioClip BossClip;
    /// <summary>
    /// Its EnemyAnimation, when present, is played as a middle enemy enters its looping third path.
    /// </summary>
    public Killable killable;
    /// <summary>
    /// Tilted by plus and minus 15 degrees on z in changeToNextState and rotateOther, and set back
    /// to zero in OnDisable.
    /// </summary>
    public Transform childTrans;

    // supplyBullet
    [HideInInspector]
    public int MiddleEnemySupply;
    /// <summary>
    /// Filled from the boss record in Init, so it holds a value only for BOSSENEMY.
    /// </summary>
    [HideInInspector]
    public int BossSupplyBullet;
    [HideInInspector]
    public int BossSupplyGem;
    [HideInInspector]
    public BossStatus bossStatus;

    /// <summary>
    /// Found by tag in Awake; if no object carries the tag, GetComponent is called on null and
    /// Awake throws.
    /// </summary>
    GameDataManager gameDataManager;
    /// <summary>
    /// Table key from getItemKey, computed once in Awake and used by every Init lookup.
    /// </summary>
    string NameToKey;
    /// <summary>
    /// The name of the enemy.
    /// </summary>
    string EnemyName;
    /// <summary>
    /// The HP of the enemy.
    /// </summary>
    int EnemyHP = 0;
    /// <summary>
    /// The score of the enemy.
    /// </summary>
    int Score = 0;
    /// <summary>
    /// The speed of the enemy.
    /// </summary>
    float EnemySpeed = 0;
    /// <summary>
    /// The enemy angle speed.
    /// </summary>
    float EnemyAngleSpeed = 0;
    /// <summary>
    /// The boss HP.
    /// </summary>
    List<int> BossHP;
    
    /// <summary>
    /// The transform.
    /// </summary>
    Transform myTransform;
    /// <summary>
    /// The pool named "myPool", fetched in Start and used by DespawnedEnemy to return this
    /// transform.
    /// </summary>
    SpawnPool _pool;
    /// <summary>
    /// Cached data records, one per enemy type. A non-null record means Init has already run for
    /// this type, so later calls (such as on respawn) return early and the stats are not read
    /// again.
    /// </summary>
    GameDataEditor.GDESmallEnemyData smalldata;
    GameDataEditor.GDEMiddleEnemyData middledata;
    GameDataEditor.GDEBossEnemyData bossdata;
    GameDataEditor.GDETwoerEnemyData towerdata;
    /// <summary>
    /// The ICode FSM on this GameObject, looked up the first time OnEnable runs. When it is null,
    /// the event handlers are never subscribed and changeToNextState does nothing.
    /// </summary>
    ICode.ICodeBehaviour icodeBehaviour;

    public WaveSyncroPrefabSpawner SourceSpawner {
        get;
        set;
    }

    //路徑選擇
    private EnemyPath currentEnemyPath;

    //current difficult
    Level_Difficult currentDifficult;

    /// <summary>
    /// Candidate extra end points for multi-path small enemies. They are rewritten only for the two
    /// path names handled in StartMove; for any other path, the values they last held are used.
    /// </summary>
    private Vector3 randomEndPos1 = Vector3.zero;
    private Vector3 randomEndPos2 = Vector3.zero;
    /// <summary>
    /// Holds both candidates so one can be picked by a random index of 0 or 1.
    /// </summary>
    private Vector3[] randomEndPos = new Vector3[2];
    private Vector3 finallyEndPos = Vector3.zero;
    private Vector3 updownPos = Vector3.zero;

    /// <summary>
    /// The last waypoint of singlePath, the anchor that the random end points are offset from.
    /// </summary>
    private Vector3 lastPoint;

    /// <summary>
    /// A fresh copy of singlePath on each StartMove, so appending the random end point leaves the
    /// shared path array unchanged.
    /// </summary>
    private List<Vector3> tempVectorList;

    /// <summary>
    /// Local z rotation targets for the tilt in changeToNextState and rotateOther.
    /// </summary>
    private Vector3 childRotate = new Vector3(0, 0, 15f);
    private Vector3 childRotateBack = new Vector3(0, 0, -15f);
    /// <summary>
    /// Set when the first boss pattern starts and cleared in OnDisable, so each spawn starts that
    /// pattern once.
    /// </summary>
    private bool isShooting = false;

    /// <summary>
    /// Runs once per instance, before Init needs the transform, the data manager and NameToKey.
    /// </summary>
    void Awake()
    {
        myTransform = transform;
        gameDataManager = GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>();
        NameToKey = getItemKey(this.enemyTag);
    }

    /// <summary>
    /// Start runs once per instance lifetime, not on each pool respawn, so the pool and the
    /// difficulty are captured only once. Init reads currentDifficult, so the difficulty in use is
    /// the one read here.
    /// </summary>
    void Start()
    {
        _pool = PathologicalGames.PoolManager.Pools["myPool"];
        currentDifficult = GameDataSingleton.Instance.getCurrentDifficult();
    }

    /// <summary>
    /// Runs on every spawn from the pool. Subscribing here and removing in OnDisable keeps exactly
    /// one handler attached across respawns.
    /// </summary>
    void OnEnable()
    {
        if (icodeBehaviour == null) {
            icodeBehaviour = FsmUtility.GetBehaviour(gameObject);
        }
        if (icodeBehaviour != null) {
            icodeBehaviour.onReceiveEvent += ICodeEventReceiver;
        }
    }

    void OnDisable()
    {
        if (icodeBehaviour != null) {
            // Puts the FSM back on a known node before the object goes back to the pool.
            icodeBehaviour.SetNode("Idle");
            icodeBehaviour.onReceiveEvent -= ICodeEventReceiver;
        }
        // The shot routines stop with the object, so a respawned boss starts its first pattern again.
        isShooting = false;
        if (childTrans != null) {
            childTrans.SetLocalEulerAngles(0, 0, 0);
        }
    }

    /// <summary>
    /// "leave" turns the enemy toward the first point of multiPath over 0.5 s, then calls doLeave;
    /// "EnemyShot" fires the small shot after 0.5 s; other event names are ignored. Both rely on
    /// currentEnemyPath having been set by StartMove.
    /// </summary>
    private void ICodeEventReceiver(string parm, object parm2)
    {
        if (parm == "leave") {
            myTransform.DOLookAt(currentEnemyPath.multiPath[0], 0.5f).SetEase(Ease.Linear).OnComplete(doLeave).SetAutoKill(true);
        }
        else if (parm == "EnemyShot") {
            Invoke("smallEnemyShot", 0.5f);
        }
    }

    /// <summary>
    /// Speed-based, so EnemySpeed is units per second rather than a duration. The enemy is
    /// despawned when the path ends.
    /// </summary>
    private void doLeave()
    {
        myTransform.DOPath(currentEnemyPath.multiPath, this.EnemySpeed, PathType.CatmullRom, PathMode.Full3D, 10,Color.blue).
        SetSpeedBased(true).SetEase(Ease.Linear).SetLookAt(0.01f).OnComplete(this.DespawnedEnemy).SetAutoKill(true);
    }

	/// <summary>
	/// Picks the record by enemyType, then copies its stats. Easy reads EasyHP, Normal reads HP,
	/// and any other difficulty reads HardHP. Bosses fill the BossHP list instead of EnemyHP, along
	/// with the supply values. Any type outside these four leaves every field unchanged.
	/// </summary>
	public void Init() 
    {
        if (this.enemyType == EnemyType.SMALLENEMY)
        {
            if (smalldata != null)
            {
                return;
            }
            smalldata = gameDataManager.getSmallEnemyData(NameToKey);
            EnemyName = smalldata.Key;
            if (currentDifficult == Level_Difficult.Easy)
            {
                EnemyHP = smalldata.EasyHP;
            }
            else if (currentDifficult == Level_Difficult.Normal)
            {
                EnemyHP = smalldata.HP;
            }
            else
            {
                EnemyHP = smalldata.HardHP;
            }
            EnemySpeed = smalldata.SPEED;
            EnemyAngleSpeed = smalldata.ANGLESPEED;
            Score = smalldata.SCORE;
        }
        else if (this.enemyType == EnemyType.MIDDLEENEMY)
        {
            if (middledata != null)
            {
                return;
            }
            middledata = gameDataManager.getMiddleEnemyData(NameToKey);
            EnemyName = middledata.Key;
            if (currentDifficult == Level_Difficult.Easy)
            {
                EnemyHP = middledata.EasyHP;
            }
            else if (currentDifficult == Level_Difficult.Normal)
            {
                EnemyHP = middledata.HP;
            }
            else
            {
                EnemyHP = middledata.HardHP;
            }
            EnemySpeed = middledata.SPEED;
            EnemyAngleSpeed = middledata.ANGLESPEED;
            Score = middledata.SCORE;
        }
        else if (this.enemyType == EnemyType.BOSSENEMY)
        {
            if (bossdata != null)
            {
                return;
            }
            // For bosses, the difficulty chooses a whole list of HP values rather than one number.
            bossdata = gameDataManager.getBossEnemyData(NameToKey);
            EnemyName = bossdata.Key;
            if (currentDifficult == Level_Difficult.Easy)
            {
                BossHP = bossdata.EasyHP;
            }
            else if (currentDifficult == Level_Difficult.Normal)
            {
                BossHP = bossdata.HP;
            }
            else
            {
                BossHP = bossdata.HardHP;
            }
            EnemySpeed = bossdata.SPEED;
            EnemyAngleSpeed = bossdata.ANGLESPEED;
            Score = bossdata.SCORE;
            BossSupplyBullet = bossdata.BOSSSUPPLYBULLET;
            BossSupplyGem = bossdata.BOSSSUPPLYGEM;
        }
        else if (this.enemyType == EnemyType.TWOER)
        {
            if (towerdata != null)
            {
                return;
            }
            // TWOER uses the tower table with the same difficulty rule as the small and middle
            // enemies.
            towerdata = gameDataManager.getTowerEnemyData(NameToKey);
            EnemyName = towerdata.Key;
            if (currentDifficult == Level_Difficult.Easy)
            {
                EnemyHP = towerdata.EasyHP;
            }
            else if (currentDifficult == Level_Difficult.Normal)
            {
                EnemyHP = towerdata.HP;
            }
            else
            {
                EnemyHP = towerdata.HardHP;
            }
            EnemySpeed = towerdata.SPEED;
            EnemyAngleSpeed = towerdata.ANGLESPEED;
            Score = towerdata.SCORE;
        }
	}

    /// <summary>
    /// Gets the enemy HP.
    /// </summary>
    /// <returns>The enemy HP.</returns>
    public int getEnemyHp()
    {
        return EnemyHP;
    }
    /// <summary>
    /// Gets the boss HP.
    /// </summary>
    /// <returns>The boss HP.</returns>
    public List<int> getBossHP()
    {
        return BossHP;
    }
    /// <summary>
    /// Gets the total boss HP.
    /// </summary>
    /// <returns>The total boss HP.</returns>
    public int getTotalBossHP()
    {
        // Sums every entry of BossHP: for example, [100, 200, 300] gives 600. Call it only after
        // Init on a boss, since BossHP is assigned nowhere else.
        int TotalBossHP = 0;

        for (int i = 0; i < BossHP.Count; i++)
        {
            TotalBossHP += BossHP[i];
        }
        return TotalBossHP;
    }
    /// <summary>
    /// Gets the score.
    /// </summary>
    /// <returns>The score.</returns>
    public int getScore()
    {
        return Score;
    }

    /// <summary>
    /// Gets the enemy speed.
    /// </summary>
    /// <returns>The enemy speed.</returns>
    public float getEnemySpeed()
    {
        return EnemySpeed;
    }

    /// <summary>
    /// Gets the enemy angle speed.
    /// </summary>
    /// <returns>The enemy angle speed.</returns>
    public float getEnemyAngleSpeed()
    {
        return EnemyAngleSpeed;
    }

    /// <summary>
    /// Gets the item key.
    /// </summary>
    /// <returns>The item key.</returns>
    string getItemKey(EnemyTag enemyTag)
    {
        // Maps each tag to its GDE item key; a tag without a case falls through to string.Empty.
        switch (enemyTag)
        {
            // 小
            case EnemyTag.S1:
                return GDEItemKeys.SmallEnemy_smallplane1;
            case EnemyTag.S2:
                return GDEItemKeys.SmallEnemy_smallplane2;
            case EnemyTag.S3:
                return GDEItemKeys.SmallEnemy_smallplane3;
            case EnemyTag.S4:
                return GDEItemKeys.SmallEnemy_smallplane4;
            case EnemyTag.S5:
                return GDEItemKeys.SmallEnemy_smallplane5;
            case EnemyTag.S6:
                return GDEItemKeys.SmallEnemy_smallplane6;
            case EnemyTag.S7:
                return GDEItemKeys.SmallEnemy_smallplane7;
            case EnemyTag.S8:
                return GDEItemKeys.SmallEnemy_smallplane8;
            case EnemyTag.S9:
                return GDEItemKeys.SmallEnemy_smallplane9;
            case EnemyTag.S10:
                return GDEItemKeys.SmallEnemy_smallplane10;
            case EnemyTag.S11:
                return GDEItemKeys.SmallEnemy_smallplane11;

            // 中
            case EnemyTag.M1:
                return GDEItemKeys.MiddleEnemy_middleplane1;
            case EnemyTag.M2:
                return GDEItemKeys.MiddleEnemy_middleplane2;
            case EnemyTag.M3:
                return GDEItemKeys.MiddleEnemy_middleplane3;
            case EnemyTag.M4:
                return GDEItemKeys.MiddleEnemy_middleplane4;
            case EnemyTag.M5:
                return GDEItemKeys.MiddleEnemy_middleplane5;
            case EnemyTag.M6:
                return GDEItemKeys.MiddleEnemy_middleplane6;
            case EnemyTag.M7:
                return GDEItemKeys.MiddleEnemy_middleplane7;
            case EnemyTag.M8:
                return GDEItemKeys.MiddleEnemy_middleplane8;
            case EnemyTag.M9:
                return GDEItemKeys.MiddleEnemy_middleplane9;
            case EnemyTag.M10:
                return GDEItemKeys.MiddleEnemy_middleplane10;

            // 大
            case EnemyTag.B1:
                return GDEItemKeys.BossEnemy_boss1;
            case EnemyTag.B2:
                return GDEItemKeys.BossEnemy_boss2;
            case EnemyTag.B3:
                return GDEItemKeys.BossEnemy_boss3;
            case EnemyTag.B4:
                return GDEItemKeys.BossEnemy_boss4;
            case EnemyTag.B5:
                return GDEItemKeys.BossEnemy_boss5;
            case EnemyTag.B6:
                return GDEItemKeys.BossEnemy_boss6;
            case EnemyTag.B7:
                return GDEItemKeys.BossEnemy_boss7;
            case EnemyTag.B8:
                return GDEItemKeys.BossEnemy_boss8;
            // 塔
            case EnemyTag.T1:
                return GDEItemKeys.TwoerEnemy_Tower1;
            case EnemyTag.T2:
                return GDEItemKeys.TwoerEnemy_Tower2;
            case EnemyTag.T3:
                return GDEItemKeys.TwoerEnemy_Tower3;
        }

        return string.Empty;
    }

    /// <summary>
    /// Starts the move.
    /// </summary>
    /// <param name="enemyPath">Enemy path.</param>
    /// <param name="index">Index.</param>
    public void StartMove(EnemyPath enemyPath,int index)
    {
        // Stored for the ICode "leave" handlers, which follow its multiPath later.
        this.currentEnemyPath = enemyPath;
        switch (enemyType)
        {
            case EnemyType.SMALLENEMY:
            {
                // Kills any tweens still bound to this transform from a previous spawn before a
                // new path is started.
                myTransform.DOKill();

                // Multi-path small enemies follow singlePath plus one random end point, and on
                // arrival they hand control to the FSM through changeToNextState instead of
                // despawning.
                if (enemyPath.isMultiPath)
                {
                    tempVectorList = new List<Vector3>(enemyPath.singlePath);
                    lastPoint = tempVectorList[tempVectorList.Count - 1];

                    if (enemyPath.pathName == "00EnemyPath1_1")
                    {
                        // Example: with index 2 and lastPoint (10,0,5), end point 1 takes x
                        // between 11 and 13 and z between 5 and 2, and end point 2 takes x between
                        // 10 and 13 and z between 4 and 2. Formation slots with a larger index
                        // therefore spread further out.
                        randomEndPos1.Set(UnityEngine.Random.Range(lastPoint.x + (index - 1), lastPoint.x + index + 1), lastPoint.y, UnityEngine.Random.Range(lastPoint.z, lastPoint.z - index - 1));
                        randomEndPos2.Set(UnityEngine.Random.Range(lastPoint.x, lastPoint.x + index + 1), lastPoint.y, UnityEngine.Random.Range(lastPoint.z - (index - 1), lastPoint.z - index - 1));
                    }
                    else if (enemyPath.pathName == "04EnemyPath4_1")
                    {
                        // Mirrors the previous case on x: with index 2 and lastPoint.x 10, end
                        // point 1 takes x between 9 and 7, and end point 2 takes x between 10 and
                        // 7.
                        randomEndPos1.Set(UnityEngine.Random.Range(lastPoint.x - (index - 1), lastPoint.x - (index + 1)), lastPoint.y, UnityEngine.Random.Range(lastPoint.z, lastPoint.z - index - 1));
                        randomEndPos2.Set(UnityEngine.Random.Range(lastPoint.x, lastPoint.x - (index + 1)), lastPoint.y, UnityEngine.Random.Range(lastPoint.z - (index - 1), lastPoint.z - index - 1));
                    }
                    randomEndPos[0] = randomEndPos1;
                    randomEndPos[1] = randomEndPos2;
                    // The integer Random.Range excludes its maximum, so the index is 0 or 1.
                    finallyEndPos = randomEndPos[UnityEngine.Random.Range(0, 2)];
                    tempVectorList.Add(finallyEndPos);

                    // SetOptions keeps the path open and locks z rotation, so the look-ahead turns
                    // the plane without rolling it.
                    myTransform.DOPath(tempVectorList.ToArray(), EnemySpeed, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
                        .SetEase(Ease.Linear)
                        .SetLookAt(0.01f)
                        .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                        .OnComplete(this.changeToNextState).SetSpeedBased(true).SetAutoKill(true);
                }
                else
                {
                    // Single-path small enemies despawn at the path end. The integer Range(1, 3)
                    // starts the shot after 1 or 2 seconds.
                    myTransform.DOPath(enemyPath.singlePath, this.EnemySpeed, PathType.CatmullRom, PathMode.Full3D, 10,Color.blue)
                        .SetEase(Ease.Linear)
                        .SetLookAt(0.01f)
                        .OnComplete(this.DespawnedEnemy).SetSpeedBased(true).SetAutoKill(true);

                    int randomsecond = UnityEngine.Random.Range(1, 3);
                    Invoke("smallEnemyShot", randomsecond);
                }
            }
                break;
            case EnemyType.MIDDLEENEMY:
                // The first leg runs at a fixed speed of 6, then MiddlePlaneSecondPath and
                // MiddlePlaneThirdPath follow in turn.
                if (enemyPath.isMultiPath)
                {
                    myTransform.DOKill();

                    myTransform.DOPath(enemyPath.singlePath, 6f, PathType.CatmullRom, PathMode.Full3D, 10,Color.blue)
                        .SetEase(Ease.Linear)
                        .SetLookAt(0.01f)
                        .OnComplete(() =>
                        {
                            MiddlePlaneSecondPath(enemyPath);
                        }).SetSpeedBased(true).SetAutoKill(true);
                }
                else
                {
                    // Without a multi-path, a middle enemy just crosses singlePath at its own
                    // speed and despawns.
                    myTransform.DOKill();

                    myTransform.DOPath(enemyPath.singlePath, this.EnemySpeed, PathType.CatmullRom, PathMode.Full3D, 10,Color.blue)
                        .SetEase(Ease.Linear)
                        .SetLookAt(0.01f)
                        .OnComplete(DespawnedEnemy).SetSpeedBased(true).SetAutoKill(true);
                }
                break;
            case EnemyType.BOSSENEMY:
                // The boss switches the background music, enters along singlePath at speed 6, then
                // starts its pattern in BossPlaneSecondPath.
                myTransform.DOKill();
                //播放Boss音樂 觸發主角發現Boss
                SoundManager.instance.PlayBGM(BossClip);
                myTransform.DOPath(enemyPath.singlePath, 6f, PathType.CatmullRom, PathMode.Full3D, 10,Color.blue)
                    .SetEase(Ease.Linear)
                    .SetLookAt(0.01f)
                    .OnComplete(() => { BossPlaneSecondPath(enemyPath); }).SetSpeedBased(true).SetAutoKill(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Has no SetLookAt, so the plane keeps the facing it ended the first leg with while it follows
    /// multiPath.
    /// </summary>
    void MiddlePlaneSecondPath(EnemyPath enemyPath)
    {
        myTransform.DOPath(enemyPath.multiPath, 6f, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
          .SetEase(Ease.Linear)
          .OnComplete(() =>
          {
              MiddlePlaneThirdPath(enemyPath);
          }).SetSpeedBased(true).SetAutoKill(true);
    }

    /// <summary>
    /// The loop count of -1 repeats thirdPath forever with no completion callback, so this tween
    /// never despawns the enemy. The animation and the shot routine start once, when the loop
    /// begins.
    /// </summary>
    private void MiddlePlaneThirdPath(EnemyPath enemyPath)
    {
        myTransform.DOPath(enemyPath.thirdPath, this.EnemySpeed, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart).SetSpeedBased(true).SetAutoKill(true);
        if (killable.EnemyAnimation != null)
        {
            killable.EnemyAnimation.Play();
        }
        middleEnemyShot();
    }

    /// <summary>
    /// Moves at double EnemySpeed. The isShooting check makes sure pattern 0 starts only once per
    /// spawn.
    /// </summary>
    void BossPlaneSecondPath(EnemyPath enemypath)
    {
        // Guards against starting the first boss pattern again within one spawn.
        if (!isShooting)
        {
            isShooting = true;
            _BossShot[0].StartShotRoutine();
        }
        myTransform.DOPath(enemypath.multiPath, this.EnemySpeed * 2, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
              .SetEase(Ease.Linear)
              .OnComplete(() =>
              {
                  BossPlaneThirdPath(enemypath);
              }).SetSpeedBased(true).SetAutoKill(true);
    }

    /// <summary>
    /// Plays thirdPath twice, then passes control to BossPlaneFourthPath. Together the two methods
    /// cycle third, third, fourth, fourth for as long as the tweens run.
    /// </summary>
    void BossPlaneThirdPath(EnemyPath enemypath)
    {
        myTransform.DOPath(enemypath.thirdPath, this.EnemySpeed * 2, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                BossPlaneFourthPath(enemypath);
            })
            .SetLoops(2, LoopType.Restart).SetSpeedBased(true).SetAutoKill(true);
    }

    /// <summary>
    /// Plays fourthPath twice, then calls back into BossPlaneThirdPath, closing the cycle.
    /// </summary>
    void BossPlaneFourthPath(EnemyPath enemypath)
    {
        myTransform.DOPath(enemypath.fourthPath, this.EnemySpeed * 2, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                BossPlaneThirdPath(enemypath);
            })
            .SetLoops(2, LoopType.Restart).SetSpeedBased(true).SetAutoKill(true);
    }

    /// <summary>
    /// 關閉
    /// </summary>
	void DespawnedEnemy()
	{
        // Skips the despawn when the object is already inactive, such as when it has already gone
        // back to the pool.
        if (gameObject.activeSelf)
        {
            _pool.Despawn(myTransform);
        }
	}

    /// <summary>
    /// At the end of the multi-path, the child wobbles to +15 degrees and back, then to -15 degrees
    /// and back, about 2 s in all, while the FSM moves to "AI". Without an FSM the enemy stays at
    /// its end point.
    /// </summary>
    private void changeToNextState()
    {
        if (icodeBehaviour != null)
        {
            // Takes the current position and lowers it by 0.5 on y.
            updownPos = myTransform.position;
            updownPos.y -= 0.5f;

            if (childTrans != null)
            {
                childTrans.DOLocalRotate(childRotate, 0.5f).SetEase(Ease.Linear).SetLoops(2,LoopType.Yoyo)
                    .OnComplete(rotateOther).SetAutoKill(true);
            }
            icodeBehaviour.SetNode("AI");
        }
    }

    private void rotateOther()
    {
        if (childTrans != null)
        {
            childTrans.DOLocalRotate(childRotateBack, 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetAutoKill(true);
        }
    }
    /// <summary>
    /// Called through Invoke by its name string, so a rename must also change those strings. The
    /// check makes sure the object is still active when the delayed call fires.
    /// </summary>
    private void smallEnemyShot()
    {
        if (_shot != null && gameObject.activeSelf)
        {
            _shot.StartShotRoutine();
        }
    }

    private void middleEnemyShot()
    {
        // Called straight from MiddlePlaneThirdPath. The check skips the shot if the controller is
        // missing or the object has already been deactivated.
        if (_shot != null && gameObject.activeSelf)
        {
            _shot.StartShotRoutine();
        }
    }
}
