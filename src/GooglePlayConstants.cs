/// <summary>
/// Holds the identifiers for Google Play Games achievements and leaderboards as compile-time string
/// constants, so code can refer to them by name instead of repeating literals. Achievement and
/// leaderboard entries are mixed together rather than grouped by kind.
/// </summary>
public static class GooglePlayConstants
{
  public const string achievement_bulls_eye = "ACHIEVEMENT_ID_BULLS_EYE";
  public const string achievement_master_of_disaster = "ACHIEVEMENT_ID_MASTER_OF_DISASTER";
  /// <summary>
  /// Leaderboard constants exist only for levels 3, 9, 12, 16, 18, 20, 24, 27, 30, 31, 34, 36 and
  /// 40; any other level number has no constant here.
  /// </summary>
  public const string leaderboard_level_18 = "LEADERBOARD_ID_LEVEL_18";
  public const string achievement_carmageddon = "ACHIEVEMENT_ID_CARMAGEDDON";
  public const string achievement_thank_you_please_come_again = "ACHIEVEMENT_ID_THANK_YOU_PLEASE_COME_AGAIN";
  public const string leaderboard_level_3 = "LEADERBOARD_ID_LEVEL_3";
  public const string achievement_heart_attack = "ACHIEVEMENT_ID_HEART_ATTACK";
  public const string leaderboard_level_40 = "LEADERBOARD_ID_LEVEL_40";
  public const string leaderboard_level_9 = "LEADERBOARD_ID_LEVEL_9";
  public const string leaderboard_level_36 = "LEADERBOARD_ID_LEVEL_36";
  public const string leaderboard_level_30 = "LEADERBOARD_ID_LEVEL_30";
  public const string leaderboard_level_31 = "LEADERBOARD_ID_LEVEL_31";
  public const string achievement_pimp_my_ride = "ACHIEVEMENT_ID_PIMP_MY_RIDE";
  public const string leaderboard_level_34 = "LEADERBOARD_ID_LEVEL_34";
  public const string leaderboard_level_16 = "LEADERBOARD_ID_LEVEL_16";
  public const string leaderboard_level_20 = "LEADERBOARD_ID_LEVEL_20";
  public const string achievement_half_man_half_game = "ACHIEVEMENT_ID_HALF_MAN_HALF_GAME";
  public const string leaderboard_level_24 = "LEADERBOARD_ID_LEVEL_24";
  public const string achievement_rookie_balboa = "ACHIEVEMENT_ID_ROOKIE_BALBOA";
  public const string leaderboard_level_27 = "LEADERBOARD_ID_LEVEL_27";
  public const string leaderboard_level_12 = "LEADERBOARD_ID_LEVEL_12";
}
