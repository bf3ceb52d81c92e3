/*
 * Loads enemy tables and score values from the GDE data store during Awake. After a half-second
 * delay it spawns the selected player plane from the "myPool" spawn pool. Other components look up
 * per-enemy data by key through the get*EnemyData methods, which map each known key to a fixed
 * list index, and they read the HUD score values copied from the score record. It also counts
 * collected gems and bullets and holds the player Transform passed in through setPlayerInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using PathologicalGames;

public class GameDataManager : MonoBehaviour {

	/// <summary>
	/// Records read once in Awake; afterwards only their enemy lists and the copied score values
	/// are used.
	/// </summary>
	private GDESmallListData smallListData;
	private GDEMiddleListData middleListData;
	private GDEBossListData bossListData;
	private GDETwoerListData towerListData;
	private GDEScoreData scoreData;

	/// <summary>
	/// Enemy tables indexed by the get*EnemyData methods; since the key-to-index mapping is fixed
	/// in code, the order of entries in the data store decides which entry each key returns.
	/// </summary>
	private List<GDESmallEnemyData> smallList;
	private List<GDEMiddleEnemyData> middleList;
	private List<GDEBossEnemyData> bossList;
	private List<GDETwoerEnemyData> towerList;

	/// <summary>
	/// Null until setPlayerInstance is called.
	/// </summary>
	private Transform playerInstance;

	private SpawnPool _poolManager;

	//HUD分數
	[HideInInspector]
	public int Gem1Score;
	[HideInInspector]
	public int Gem2Score;
	[HideInInspector]
	public int Gem3Score;
	[HideInInspector]
	public int LifeScore;
	[HideInInspector]
	public int BombScore;
	[HideInInspector]
	public int BulletScore;

	//道具收集數量
	private int Gem1Count;
	private int Gem2Count;
	private int Gem3Count;
	private int BulletCount;

	//目前敵人總數量
	[HideInInspector]
	public List<Killable> EnemyList = new List<Killable>();

	//玩家物件
	public GameObject[] Playerprefab;

	//飛機生成點坐標
	public Transform PlaneSpawnFrom;

	private void Awake(){
		// The data store is initialised first so the TryGetCustom lookups below can read it; Awake
		// runs before any Start, so the tables are filled before SpawnPlayer or other scripts'
		// Start methods query them.
		GDEDataManager.Init( "gde_data" );

		if(!GDEDataManager.DataDictionary.TryGetCustom (GDEItemKeys.SmallList_SmallEnemyList, out smallListData)) {
		}
		smallList = smallListData.SmallEnemyData;

		if(!GDEDataManager.DataDictionary.TryGetCustom (GDEItemKeys.MiddleList_MiddleEnemyList, out middleListData)) {
		}
		middleList = middleListData.MiddleEnemyData;

		if(!GDEDataManager.DataDictionary.TryGetCustom (GDEItemKeys.BossList_BossEnemyList, out bossListData)) {
		}
		bossList = bossListData.BossEnemyData;

		if(!GDEDataManager.DataDictionary.TryGetCustom (GDEItemKeys.Score_Score, out scoreData)) {
		}

		if(!GDEDataManager.DataDictionary.TryGetCustom (GDEItemKeys.TwoerList_TwoerEnemyList, out towerListData)) {
		}
		towerList = towerListData.TwoerEnemyData;



		// Score values are copied into public fields so callers can read them without going back
		// to the data store.
		Gem1Score = scoreData.Gem1;
		Gem2Score = scoreData.Gem2;
		Gem3Score = scoreData.Gem3;
		LifeScore = scoreData.Life;
		BombScore = scoreData.Bomb;
		BulletScore = scoreData.Bullet;


	}


	// Use this for initialization
	void Start () {
		// Looks up the pool by name, so a pool registered as "myPool" must already exist when
		// Start runs.
		_poolManager = PoolManager.Pools["myPool"];

		//spawn player
		Invoke("SpawnPlayer",0.5f);
	}


	/// <summary>
	/// Called by Invoke from Start 0.5 s later. It reports the selected plane to analytics, then
	/// spawns the matching prefab at that prefab's own position. PlayerPlane1 to PlayerPlane3 use
	/// Playerprefab[0] to [2], so the array needs at least three entries, and any other type falls
	/// back to index 0.
	/// </summary>
	void SpawnPlayer(){

		//GA Event
		GoogleAnalytics.Client.SendEventHit("UsePlane",
											"select plane",
											Singleton<GameDataSingleton>.Instance.getSelectPlayerType().ToString(), 1,true

		);



		switch (Singleton<GameDataSingleton>.Instance.getSelectPlayerType()){

		case PlayerType.PlayerPlane1:
			_poolManager.Spawn(Playerprefab[0],Playerprefab[0].transform.position,Quaternion.identity);
			break;

		case PlayerType.PlayerPlane2:
			_poolManager.Spawn(Playerprefab[1],Playerprefab[1].transform.position,Quaternion.identity);
			break;

		case PlayerType.PlayerPlane3:
			_poolManager.Spawn(Playerprefab[2],Playerprefab[2].transform.position,Quaternion.identity);
			break;

		default:
			_poolManager.Spawn(Playerprefab[0],Playerprefab[0].transform.position,Quaternion.identity);
			break;

		}
	}

	//ENEMY
	//--------------------------------------
	public GDESmallEnemyData getSmallEnemyData(string name){
		// Each known key maps to a fixed position, smallplane1 to index 0 up to smallplane11 to
		// index 10, so the list needs at least 11 entries for every key to resolve.
		if(name == GDEItemKeys.SmallEnemy_smallplane1){
			return smallList[0];
		}else if (name == GDEItemKeys.SmallEnemy_smallplane2){
			return smallList[1];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane3){
			return smallList[2];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane4){
			return smallList[3];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane5){
			return smallList[4];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane6){
			return smallList[5];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane7){
			return smallList[6];			
		}else if (name == GDEItemKeys.SmallEnemy_smallplane8){
			return smallList[7];	
		}else if (name == GDEItemKeys.SmallEnemy_smallplane9){
			return smallList[8];	
		}else if (name == GDEItemKeys.SmallEnemy_smallplane10){
			return smallList[9];	
		}else if(name == GDEItemKeys.SmallEnemy_smallplane11){
			return smallList[10];	
		}
		// An unknown or null name falls back to the first entry instead of failing.
		return smallList[0];	
	}

	public GDEMiddleEnemyData getMiddleEnemyData(string name){
		// Same scheme as the small list: middleplane1 to middleplane10 map to indexes 0 to 9, and
		// any other name returns index 0.
		if(name == GDEItemKeys.MiddleEnemy_middleplane1){
			return middleList[0];
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane2){
			return middleList[1];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane3){
			return middleList[2];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane4){
			return middleList[3];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane5){
			return middleList[4];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane6){
			return middleList[5];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane7){
			return middleList[6];			
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane8){
			return middleList[7];	
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane9){
			return middleList[8];	
		}else if (name == GDEItemKeys.MiddleEnemy_middleplane10){
			return middleList[9];	
		}
		return middleList[0];	
	}

	public GDEBossEnemyData getBossEnemyData(string name){
		// boss1 to boss8 map to indexes 0 to 7; unmatched names return index 0.
		if(name == GDEItemKeys.BossEnemy_boss1){
			return bossList[0];
		}else if (name == GDEItemKeys.BossEnemy_boss2){
			return bossList[1];			
		}else if (name == GDEItemKeys.BossEnemy_boss3){
			return bossList[2];			
		}else if (name == GDEItemKeys.BossEnemy_boss4){
			return bossList[3];			
		}else if (name == GDEItemKeys.BossEnemy_boss5){
			return bossList[4];			
		}else if (name == GDEItemKeys.BossEnemy_boss6){
			return bossList[5];			
		}else if (name == GDEItemKeys.BossEnemy_boss7){
			return bossList[6];			
		}else if (name == GDEItemKeys.BossEnemy_boss8){
			return bossList[7];	
		}
		return bossList[0];	
	}

	public GDETwoerEnemyData getTowerEnemyData(string name){
		// Tower1 to Tower3 map to indexes 0 to 2; unmatched names return index 0.
		if(name == GDEItemKeys.TwoerEnemy_Tower1){
			return towerList[0];
		}else if (name == GDEItemKeys.TwoerEnemy_Tower2){
			return towerList[1];			
		}else if (name == GDEItemKeys.TwoerEnemy_Tower3){
			return towerList[2];			
		}
		return towerList[0];	
	}

	public Transform getPlayerInstance(){
		return this.playerInstance;
	}

	public void setPlayerInstance(Transform current_player){
		this.playerInstance = current_player;
	}

	//道具
	//--------------------------------------
	public void AddSuppleCount(SupplyType supply){

		// Only the four tracked types are counted; any other SupplyType is ignored.
		switch (supply){

		case SupplyType.Gem1:
			this.Gem1Count++;
			break;
		case SupplyType.Gem2:
			this.Gem2Count++;
			break;
		case SupplyType.Gem3:
			this.Gem3Count++;
			break;
		case SupplyType.Bullet:
			this.BulletCount++;
			break;

		default:
			break;

		}

	}

	public int getSuppleCount(SupplyType supply){
		
		// Types without a counter read as 0, which matches AddSuppleCount ignoring them.
		switch (supply){
			
		case SupplyType.Gem1:
			return this.Gem1Count;
		case SupplyType.Gem2:
			return this.Gem2Count;
		case SupplyType.Gem3:
			return this.Gem3Count;
		case SupplyType.Bullet:
			return this.BulletCount;
			
		default:
			return 0;
			
		}
	}

}
