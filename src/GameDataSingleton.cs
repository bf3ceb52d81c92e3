/*
 * Holds game-wide state in one shared instance: selected plane and bullet, lives, bombs,
 * continues, running score and chosen difficulty, plus settings and high-score tables kept in
 * PlayerPrefs. Lives, bombs, continues and score live only in memory and get their defaults in
 * Awake and in resetPlayScenesData. Settings, toggles and story progress are read from and written
 * to PlayerPrefs on every get and set. High scores are loaded in Awake into three 12-entry lists,
 * and setHighScoreByDifficult replaces the lowest entry in memory and writes just that slot back.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class GameDataSingleton : Singleton<GameDataSingleton>
{

	public List<GameObject> UIPageList = new List<GameObject>();

	//必要資料
	//-----------
	//current level
	public string currentLevel;

	//last scene
	public string lastSceneName;

	//玩家選的飛機
	private PlayerType SelectPlayerType;

	//玩家選的子彈
	private Bullet_type SelectBulletType;

	//玩家子彈目前狀態
	private Bullet_type CurrentBulletType;

	//玩家生命數量
	private int maxLevel = 7;
	/// <summary>
	/// Reset to DefaultPlayerLife in Awake, resetPlayScenesData and resetPlayerLife;
	/// reducePlayerLife has no lower bound, so the count can go below zero.
	/// </summary>
	private int playerLife;
	private int DefaultPlayerLife = 3; 

	//玩家Bomb數量
	private int BombCount;
	private int DefaultBombCount = 3; 

	//玩家接關次數
	private int Continuetimes = 2;

	//目前進入的關卡次序
	private int intoLevelNum;

	//難易度選定
	private Level_Difficult current_Difficult;

	//檯面上應顯示的玩家目前拿到的分數
	private int TotalScore;



	/// <summary>
	/// One list per difficulty, each filled with 12 entries by initHightScore; list slot i matches
	/// the PlayerPrefs key prefix plus i, for example easyscore3.
	/// </summary>
	private List<HightScore> easyhightscore = new List<HightScore>();
	private List<HightScore> normalhightscore = new List<HightScore>();
	private List<HightScore> hardhightscore = new List<HightScore>();


	/// <summary>
	/// Cached copies of the PlayerPrefs volume values, which default to 1 when nothing is stored.
	/// </summary>
	private float musicVolume;
	private float EfxVolume;


	//目前子彈發數
	private int bulletLevel;

	private int bannerid;

	private void Awake(){
		// Lives and bombs start at their defaults and the high-score lists are loaded here, before
		// any other script's Start can query them.
		playerLife = DefaultPlayerLife;
		BombCount = DefaultBombCount;
		initHightScore();	

		musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);
		EfxVolume = PlayerPrefs.GetFloat("EfxVolume", 1);
	}

	public void setBannerID(int id){
		this.bannerid = id;
	}

	public int getBannerID(){
		return this.bannerid;
	}



	#region SETTING

	//--------------Musicvolume
	public float getMusicVolume(){
		return this.musicVolume;
	}

	public void setMusicVolume(float volume){
		this.musicVolume = volume;
		// Writes through to PlayerPrefs at once, so the cached value and the stored one stay
		// equal.
		PlayerPrefs.SetFloat("musicVolume",volume);
	}

	//--------------EFXvolume
	public float getEfxVolume(){
		return this.EfxVolume;
	}
	
	public void setEfxVolume(float volume){
		this.EfxVolume = volume;
		PlayerPrefs.SetFloat("EfxVolume", volume);
	}

	//--------------DifficultyStage
	public void setDifficultyStage(int difficulty){

		// Values of 2 or more are stored as 2; smaller values are stored unchanged.
		// getDifficultyStage returns 1 when nothing has been stored.
		if(difficulty >= 2){
			difficulty = 2;
		}

		PlayerPrefs.SetInt ("difficulty", difficulty);

	}

	public int getDifficultyStage(){
		return PlayerPrefs.GetInt("difficulty",1);
	}

	//--------------PlaneSelectorStage
	public int getPlaneSeletorStage(){
		return PlayerPrefs.GetInt("PlaneSelector",0);
	}

	public void setPlaneSelectorStage(int planeselector){
		// Same clamp as the difficulty setting, where 2 and above become 2; the stored value reads
		// back as 0 if it was never set.
		if(planeselector >= 2){
			planeselector = 2;
		}
		PlayerPrefs.SetInt ("PlaneSelector", planeselector);
	}
	

	#endregion SETTING

	//分數
	//--------------------------------------
	public int getTotalScore(){
		return TotalScore;
	}

	//加分  (*包含消滅敵人與吃道具*)
	public void AddScore(int score){
		// Has no cap or check, so a negative argument lowers the total.
		TotalScore += score;
	}

	//重置遊戲關卡資料
	public void resetPlayScenesData(){

		// Restores the values a new run starts with; the selected plane, bullet type, bullet level
		// and difficulty are left unchanged.
		TotalScore = 0;
		playerLife = DefaultPlayerLife;
		BombCount = DefaultBombCount;
		Continuetimes = 2;

	}


	//分數榜
	//--------------------------------------

	public void initHightScore(){

		string[] strHigh;
		HightScore high;


		//easy
		for(int i=0; i<12; i++){
			
			// Each stored entry has the form "score,leveltolevel,date"; when the key is missing,
			// the default gives a score of 0. int.Parse throws if the first field is not an
			// integer.
			strHigh = PlayerPrefs.GetString("easyscore"+i, "0,0-0,69.12.31").Split(',');
			

			high = new HightScore();
			high.score = int.Parse(strHigh[0]);
			high.leveltolevel = strHigh[1];
			high.date = strHigh[2];

			easyhightscore.Add(high);
			
		}

		//normal
		for(int i=0; i<12; i++){
			
			strHigh = PlayerPrefs.GetString("normalscore"+i, "0,0-0,69.12.31").Split(',');
			
			
			high = new HightScore();
			high.score = int.Parse(strHigh[0]);
			high.leveltolevel = strHigh[1];
			high.date = strHigh[2];
			
			normalhightscore.Add(high);
			
		}

		//hard
		for(int i=0; i<12; i++){
			
			strHigh = PlayerPrefs.GetString("hardscore"+i, "0,0-0,69.12.31").Split(',');
			
			
			high = new HightScore();
			high.score = int.Parse(strHigh[0]);
			high.leveltolevel = strHigh[1];
			high.date = strHigh[2];			

			hardhightscore.Add(high);
			
		}


	}

	public List<HightScore> getHighScoreByDifficult(Level_Difficult dif){
		
		// Returns the live list, not a copy; changing it changes the in-memory table but not
		// PlayerPrefs.
		switch(dif){
		case Level_Difficult.Easy:
			return easyhightscore;		
			
		case Level_Difficult.Normal:
			return normalhightscore;
			
		case Level_Difficult.Hard:
			return hardhightscore;
			
		default:
			return easyhightscore;
			
		}

	}

	public int getTopHightScoreByDifficult(Level_Difficult dif){

		// Starts from 0, so an empty list, or one with only non-positive scores, returns 0;
		// otherwise the loop keeps the largest score found.
		int currentTopScore = 0;

		switch(dif){
		case Level_Difficult.Easy:

			for(int i=0; i<easyhightscore.Count; i++){

				if(currentTopScore < easyhightscore[i].score){
					currentTopScore = easyhightscore[i].score;
				}			

			}		
			
			return currentTopScore;
			
		case Level_Difficult.Normal:

			for(int i=0; i<normalhightscore.Count; i++){
				
				if(currentTopScore < normalhightscore[i].score){
					currentTopScore = normalhightscore[i].score;
				}			
				
			}		

			return currentTopScore;
			
		case Level_Difficult.Hard:

			for(int i=0; i<hardhightscore.Count; i++){
				
				if(currentTopScore < hardhightscore[i].score){
					currentTopScore = hardhightscore[i].score;
				}			
				
			}

			return currentTopScore;
			
		default:

			return currentTopScore;
			
		}
	}

	public void setHighScoreByDifficult(Level_Difficult dif, HightScore currenthigh){

		// After the loop, deletyNum and bottomHigh hold the position and value of the lowest score
		// in the chosen list.
		int deletyNum = 0;
		int bottomHigh = 0;

		switch(dif){
		case Level_Difficult.Easy:

			for(int i=0; i<easyhightscore.Count; i++){
				
				if(i == 0){				
					bottomHigh =  easyhightscore[i].score;
				}
				
				
				// Using >= moves ties to the later index, so the last of several equal lowest
				// scores is the one replaced. Example: scores 50, 10, 30, 10 give bottomHigh 10 at
				// index 3.
				if(bottomHigh >=  easyhightscore[i].score){
					
					
					bottomHigh = easyhightscore[i].score;
					deletyNum = i;
					
				}
				
			}
			
			// The new score must be strictly higher than the lowest. With the example above, a
			// score of 20 replaces index 3 and is saved under easyscore3, while a score of 10 is
			// dropped.
			if(currenthigh.score > bottomHigh){

				easyhightscore.RemoveAt(deletyNum);
				// Removing and then inserting at the same index keeps every other entry in its
				// slot, so list positions keep matching the PlayerPrefs keys.
				easyhightscore.Insert(deletyNum,currenthigh);	
				
				PlayerPrefs.SetString("easyscore"+deletyNum , ConvertHighScoreToString(currenthigh));
				
			}
			
			break;
			
		case Level_Difficult.Normal:

			for(int i=0; i<normalhightscore.Count; i++){
				
				if(i == 0){				
					bottomHigh =  normalhightscore[i].score;
				}
				
				
				if(bottomHigh >=  normalhightscore[i].score){
					
					
					bottomHigh = normalhightscore[i].score;
					deletyNum = i;
					
				}
				
			}
			
			if(currenthigh.score > bottomHigh){
				
				normalhightscore.RemoveAt(deletyNum);
				normalhightscore.Insert(deletyNum,currenthigh);
				
				PlayerPrefs.SetString("normalscore"+deletyNum , ConvertHighScoreToString(currenthigh));
				
			}
			
			break;
			
		case Level_Difficult.Hard:

			for(int i=0; i<hardhightscore.Count; i++){
				
				if(i == 0){				
					bottomHigh =  hardhightscore[i].score;
				}
				
				
				if(bottomHigh >=  hardhightscore[i].score){
					
					
					bottomHigh = hardhightscore[i].score;
					deletyNum = i;
					
				}
				
			}
			
			if(currenthigh.score > bottomHigh){
				
				hardhightscore.RemoveAt(deletyNum);
				hardhightscore.Insert(deletyNum,currenthigh);
				
				PlayerPrefs.SetString("hardscore"+deletyNum , ConvertHighScoreToString(currenthigh));
			}
			
			break;
			
		default:
			break;
			
		}

	}

	//High data string connect convert
	public string ConvertHighScoreToString(HightScore high){
		// Produces the format that initHightScore splits on commas; leveltolevel and date must not
		// contain commas, or the fields shift when read back.
		return high.score.ToString() + "," + high.leveltolevel + "," + high.date;
	}


	//Setting
	//--------------------------------------
	public void setTutorialToggle(bool toggle){
		int result;
		// Stored as 1 or 0 because PlayerPrefs has no bool type.
		if(toggle){
			result = 1;
		}else{
			result = 0;
		}

		PlayerPrefs.SetInt("TutorialToggle", result);
	}

	public bool getTutorialToggle(){

		// Any stored value other than 0 counts as on; when nothing is stored, the tutorial
		// defaults to on.
		int result = PlayerPrefs.GetInt("TutorialToggle",1);
		if(result == 0){
			return false;
		}else{
			return true;
		}

	}

	public void setTiltCtrlToggle(bool toggle){
		int result;
		if(toggle){
			result = 1;
		}else{
			result = 0;
		}
		
		PlayerPrefs.SetInt("TiltCtrlToggle", result);
	}
	
	public bool getTiltCtrlToggle(){
		
		// Defaults to off when nothing is stored; the auto-bomb toggle below follows the same
		// rule.
		int result = PlayerPrefs.GetInt("TiltCtrlToggle",0);
		if(result == 0){
			return false;
		}else{
			return true;
		}
		
	}

	public void setAutoBombToggle(bool toggle){
		int result;
		if(toggle){
			result = 1;
		}else{
			result = 0;
		}
		
		PlayerPrefs.SetInt("AutoBombToggle", result);
	}
	
	public bool getAutoBombToggle(){
		
		int result = PlayerPrefs.GetInt("AutoBombToggle",0);
		if(result == 0){
			return false;
		}else{
			return true;
		}
	}



	//PLAYER  
	//--------------------------------------

	//PlayerType
	public void setSelectPlayerType(PlayerType playerType){
		this.SelectPlayerType = playerType;
	}

	public PlayerType getSelectPlayerType(){
		return this.SelectPlayerType;
	}

	//BulletType
	public void setSelectBulletType(Bullet_type bulletType){
		// Both fields get the choice; SelectBulletType keeps the pick that resetBullet later
		// copies back into CurrentBulletType.
		this.CurrentBulletType = bulletType;
		this.SelectBulletType = bulletType;
	}

	public Bullet_type getSelectBulletType(){
		// Returns the current bullet type, not SelectBulletType.
		return this.CurrentBulletType;
	}

	//PlayerLife
	//--------------
	public int getPlayerLife(){
		return playerLife;
	}

	public void reducePlayerLife(){
		playerLife--;
	}

	public void addPlayerLife(){
		playerLife++;
	}

	public void resetPlayerLife(){
		playerLife = DefaultPlayerLife;
	}

	//PlayerBomb
	//--------------
	public int getBombCount(){
		return BombCount;
	}
	
	public void reduceBombCount(){
		// Like the life counter, this can go below zero if called at 0.
		BombCount--;
	}
	
	public void addBombCount(){
		BombCount++;
	}
	
	public void resetBombCount(){
		BombCount = DefaultBombCount;
	}

	//接關
	//--------------
	//接關次數
	public int getContinueTimes(){
		return Continuetimes;
	}
	
	public void reduceContinueTimes(){
		Continuetimes--;
	}
	
	public void restartContinueTimes(){
		// Matches the starting value and the reset in resetPlayScenesData.
		Continuetimes = 2;
	}

	//Level STORY進度
	//-----------------
	public void setLevelData(Level_Difficult dif ,int level){

		switch(dif){
		case Level_Difficult.Easy:
			// Levels above 8 are ignored and leave the stored progress unchanged; lower values,
			// including lower than the stored one, overwrite it.
			if(level <= 8){
				PlayerPrefs.SetInt("EasyLevel", level);
			}
			break;
		case Level_Difficult.Normal:
			if(level <= 8){
				PlayerPrefs.SetInt("NormalLevel", level);
			}
			break;
		case Level_Difficult.Hard:
			if(level <= 8){
				PlayerPrefs.SetInt("HardLevel", level);
			}
			break;

		default:
			break;
		}


	}

	public int getLevelData(Level_Difficult dif){

		switch(dif){
		case Level_Difficult.Easy:

			// Progress reads as 1 for a difficulty with nothing stored.
			return PlayerPrefs.GetInt("EasyLevel",1);

		case Level_Difficult.Normal:
			return PlayerPrefs.GetInt("NormalLevel",1);
		case Level_Difficult.Hard:
			return PlayerPrefs.GetInt("HardLevel",1);
			
		default:
			return 1;
		}
	}

	public Level_Difficult getCurrentDifficult(){
		return this.current_Difficult;
	}

	public void setCurrentDifficult(Level_Difficult dif){
		this.current_Difficult = dif;
	}

	//current Level
	public void setIntoLevelNum(int levelnum){
		this.intoLevelNum = levelnum;
	}
	
	public int getIntoLevelNum(){
		return this.intoLevelNum;
	}


	public void setLeftRightHand(int leftright){
		// Values of 1 or more are stored as 1; the setting reads back as 0 when it was never set.
		if(leftright >= 1){
			leftright = 1;
		}
		PlayerPrefs.SetInt("LeftRightHand", leftright);
	}

	public int getLeftRightHand(){
		return PlayerPrefs.GetInt("LeftRightHand", 0);
	}




	//Weapons
	//--------------------------------------

	//武器子彈等級
	public int getBulletLevel(){
		return this.bulletLevel;
	}

	public void setBulletLevel(int bulletLev){
		this.bulletLevel = bulletLev;
	}


	//回歸生命遊戲開始狀態
	public void resetBullet(){
		// Restores the selected bullet type and sets the bullet level back to 0.
		this.CurrentBulletType = this.SelectBulletType;
		this.bulletLevel = 0;
	}









	//寫死
	public string getRateLink(){
		//贈與好評
		return "https://play.google.com/store/apps/details?id=YOUR_APP_ID";

	}

	public string getShareLink(){
		//分享連結
		return "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
	}


}
