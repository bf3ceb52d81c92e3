// Keys of the game data items, named Schema_Item.
namespace GameDataEditor
{
	/// <summary>
	/// Being const, each value is copied into the code that uses it, so a changed value needs its
	/// users rebuilt.
	/// </summary>
	public class GDEItemKeys
	{
		/// <summary>
		/// The value is only the item name after the underscore. The count per schema (11 small, 10
		/// middle, 8 boss and 3 tower) matches EnemyTag's S, M, B and T members.
		/// </summary>
		public const string SmallEnemy_smallplane1 = "smallplane1";
		public const string SmallEnemy_smallplane2 = "smallplane2";
		public const string SmallEnemy_smallplane3 = "smallplane3";
		public const string SmallEnemy_smallplane4 = "smallplane4";
		public const string SmallEnemy_smallplane5 = "smallplane5";
		public const string SmallEnemy_smallplane6 = "smallplane6";
		public const string SmallEnemy_smallplane7 = "smallplane7";
		public const string SmallEnemy_smallplane8 = "smallplane8";
		public const string SmallEnemy_smallplane9 = "smallplane9";
		public const string SmallEnemy_smallplane10 = "smallplane10";
		public const string SmallEnemy_smallplane11 = "smallplane11";
		public const string MiddleEnemy_middleplane1 = "middleplane1";
		public const string MiddleEnemy_middleplane2 = "middleplane2";
		public const string MiddleEnemy_middleplane3 = "middleplane3";
		public const string MiddleEnemy_middleplane4 = "middleplane4";
		public const string MiddleEnemy_middleplane5 = "middleplane5";
		public const string MiddleEnemy_middleplane6 = "middleplane6";
		public const string MiddleEnemy_middleplane7 = "middleplane7";
		public const string MiddleEnemy_middleplane8 = "middleplane8";
		public const string MiddleEnemy_middleplane9 = "middleplane9";
		public const string MiddleEnemy_middleplane10 = "middleplane10";
		public const string BossEnemy_boss1 = "boss1";
		public const string BossEnemy_boss2 = "boss2";
		public const string BossEnemy_boss3 = "boss3";
		public const string BossEnemy_boss4 = "boss4";
		public const string BossEnemy_boss5 = "boss5";
		public const string BossEnemy_boss6 = "boss6";
		public const string BossEnemy_boss7 = "boss7";
		public const string BossEnemy_boss8 = "boss8";
		/// <summary>
		/// The Twoer spelling is shared with GDETwoerEnemyData and EnemyType.TWOER, and Program
		/// uses TwoerEnemy_Tower3 under this name.
		/// </summary>
		public const string TwoerEnemy_Tower1 = "Tower1";
		public const string TwoerEnemy_Tower2 = "Tower2";
		public const string TwoerEnemy_Tower3 = "Tower3";
		/// <summary>
		/// Unlike the enemy keys, these five name whole collections: one per list schema, plus
		/// Score.
		/// </summary>
		public const string SmallList_SmallEnemyList = "SmallEnemyList";
		public const string MiddleList_MiddleEnemyList = "MiddleEnemyList";
		public const string BossList_BossEnemyList = "BossEnemyList";
		public const string TwoerList_TwoerEnemyList = "TwoerEnemyList";
		public const string Score_Score = "Score";
	}
}
