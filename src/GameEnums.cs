/// <summary>
/// Enums the scripts share: enemy kinds and tags, difficulty, player plane and supply kinds;
/// Program accepts only the exact names of Level_Difficult and PlayerType.
/// </summary>
public enum EnemyType { SMALLENEMY, MIDDLEENEMY, BOSSENEMY, TWOER }

public enum EnemyTag {
	S1, S2, S3, S4, S5, S6, S7, S8, S9, S10, S11,
	M1, M2, M3, M4, M5, M6, M7, M8, M9, M10,
	B1, B2, B3, B4, B5, B6, B7, B8,
	T1, T2, T3
}

public enum Level_Difficult { Easy, Normal, Hard }

public enum PlayerType { PlayerPlane1, PlayerPlane2, PlayerPlane3 }

//道具: Life and Bomb are scored but not counted
public enum SupplyType { Gem1, Gem2, Gem3, Life, Bomb, Bullet }

public enum Bullet_type { }

public enum BossStatus { }
