/// <summary>
/// Shared enumerations with no logic, naming tile changes, break commands, playing actions and the
/// neko set.
/// </summary>
public enum Change
{
    REMOVED_TILES,
    ADDED_TILES,
    DROP_TILES

}

public enum Command
{
    NORMAL_BREAK,
    STOP_BREAK,
    TARGET_BREAK,
    LINE_BREAK,
    AUTO_BREAK
}

public enum PlayingAction
{

    ADD_POINT,
    PAUSE,
    RESUME,

    GO_MENU,
    GO_PLAY,
    GAME_OVER,

    CLEAN_TILE,

    ENDGAME,

	CHAGNE_MUSIC,
	CHANGE_SOUND,

	FUCK,
	ALERT,
	REMOVED_ADS,

	POWER_ENABLE,
	POWER_DISABLE
}

/// <summary>
/// Members use default ordinals from zero, so reordering them changes their integer values.
/// </summary>
enum neko
{
	ゾンビ猫,
	ゾンビ犬,
	ノラネコ兄妹おとこ,
	ネズミ,
	ノラネコ兄妹おんな,
	ズズメ
}
