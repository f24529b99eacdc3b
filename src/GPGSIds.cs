/// <summary>
/// Static string constants naming leaderboard and achievement IDs. Sixteen constants identify
/// endless-mode leaderboards, one per tank, and five identify achievements for the first kill, for
/// 10 and 50 kills, and for 100 and 500 tank kills. Each value is the upper-case form of its
/// constant's name, with LEADERBOARD_ID_ or ACHIEVEMENT_ID_ placed before the part after the first
/// word, e.g. achievement_first_kill maps to ACHIEVEMENT_ID_FIRST_KILL.
/// </summary>
public static class GPGSIds
{
    //Endless Mode Leaderboards
	public const string leaderboard_endless_mode_m24_chaffee = "LEADERBOARD_ID_ENDLESS_MODE_M24_CHAFFEE";
	public const string leaderboard_endless_mode_panther_ii = "LEADERBOARD_ID_ENDLESS_MODE_PANTHER_II";
	public const string leaderboard_endless_mode_panther = "LEADERBOARD_ID_ENDLESS_MODE_PANTHER";
	public const string leaderboard_endless_mode_m4_sherman = "LEADERBOARD_ID_ENDLESS_MODE_M4_SHERMAN";
	public const string leaderboard_endless_mode_tiger = "LEADERBOARD_ID_ENDLESS_MODE_TIGER";
	public const string leaderboard_endless_mode_panzer_iii = "LEADERBOARD_ID_ENDLESS_MODE_PANZER_III";
	public const string leaderboard_endless_mode_golden_panzer_iii = "LEADERBOARD_ID_ENDLESS_MODE_GOLDEN_PANZER_III";
	public const string leaderboard_endless_mode_t3476 = "LEADERBOARD_ID_ENDLESS_MODE_T3476";
	public const string leaderboard_endless_mode_golden_t3476 = "LEADERBOARD_ID_ENDLESS_MODE_GOLDEN_T3476";
	public const string leaderboard_endless_mode_golden_m4_easy_eight = "LEADERBOARD_ID_ENDLESS_MODE_GOLDEN_M4_EASY_EIGHT";
	public const string leaderboard_endless_mode_t3485 = "LEADERBOARD_ID_ENDLESS_MODE_T3485";
	public const string leaderboard_endless_mode_m4_easy_eight = "LEADERBOARD_ID_ENDLESS_MODE_M4_EASY_EIGHT";
	public const string leaderboard_endless_mode_panzer_iv = "LEADERBOARD_ID_ENDLESS_MODE_PANZER_IV";
	public const string leaderboard_endless_mode_cromwell = "LEADERBOARD_ID_ENDLESS_MODE_CROMWELL";
	public const string leaderboard_endless_mode_crocodile = "LEADERBOARD_ID_ENDLESS_MODE_CROCODILE";
	public const string leaderboard_endless_mode_kv1 = "LEADERBOARD_ID_ENDLESS_MODE_KV1";

    // First Kills
	public const string achievement_first_kill = "ACHIEVEMENT_ID_FIRST_KILL";
	public const string achievement_10_kills = "ACHIEVEMENT_ID_10_KILLS";
	public const string achievement_50_kills = "ACHIEVEMENT_ID_50_KILLS";
	public const string achievement_100_tank_kills = "ACHIEVEMENT_ID_100_TANK_KILLS";
	public const string achievement_500_tank_kills = "ACHIEVEMENT_ID_500_TANK_KILLS";
}
