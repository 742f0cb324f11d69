/// <summary>
/// The creeper's stage in EnemyController, advanced as the koala climbs.
/// </summary>
public enum LevelGame {
	level_1,
	level_2,
	level_3,
	level_4,
	level_5,
	level_6
}
