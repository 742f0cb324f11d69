/// <summary>
/// The chipmunk's stage in EnemyController, advanced as the koala climbs.
/// </summary>
public enum LevelV {
	l_1,
	l_2,
	l_3,
	l_4
}
