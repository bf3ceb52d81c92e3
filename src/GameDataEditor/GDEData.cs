/*
 * Plain classes that each game data item is read into: per-difficulty HP, speeds and a score for
 * each enemy kind, lists of those per kind, and the pickup scores. The fields are public because
 * the JSON reader here fills public fields by name, and an item that lacks one leaves its default.
 */
using System.Collections.Generic;

// The data classes of the game data schemas: one item each, read by GDEDataManager.
namespace GameDataEditor
{
	/// <summary>
	/// The small, middle and tower classes have the same fields but stay separate types, one per
	/// schema.
	/// </summary>
	public class GDESmallEnemyData
	{
		public string Key;
		public int EasyHP, HP, HardHP;
		public float SPEED, ANGLESPEED;
		public int SCORE;
	}

	public class GDEMiddleEnemyData
	{
		public string Key;
		public int EasyHP, HP, HardHP;
		public float SPEED, ANGLESPEED;
		public int SCORE;
	}

	public class GDETwoerEnemyData
	{
		public string Key;
		public int EasyHP, HP, HardHP;
		public float SPEED, ANGLESPEED;
		public int SCORE;
	}

	// One HP a boss phase.
	public class GDEBossEnemyData
	{
		public string Key;
		public List<int> EasyHP, HP, HardHP;
		public float SPEED, ANGLESPEED;
		public int SCORE;
		public int BOSSSUPPLYBULLET, BOSSSUPPLYGEM;
	}

	public class GDESmallListData
	{
		public List<GDESmallEnemyData> SmallEnemyData;
	}

	public class GDEMiddleListData
	{
		public List<GDEMiddleEnemyData> MiddleEnemyData;
	}

	public class GDEBossListData
	{
		public List<GDEBossEnemyData> BossEnemyData;
	}

	public class GDETwoerListData
	{
		public List<GDETwoerEnemyData> TwoerEnemyData;
	}

	public class GDEScoreData
	{
		public int Gem1, Gem2, Gem3, Life, Bomb, Bullet;
	}
}
