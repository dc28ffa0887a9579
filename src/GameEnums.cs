/// <summary>
/// Shared enums for sides, game phases, reward kinds and hero fighting types.
/// </summary>
public enum Side {
	Mine,
	Enemy
}

public enum GameState {
	NotStartYet,
	Prepare,
	Playing,
	End_Win,
	End_Lose
}

public enum RewardType {
	AddMeat,
	AddHeadCount,
	AddDiamond
}

public enum SoldierType {
	Melee,
	Ranged
}
