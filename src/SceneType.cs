/// <summary>
/// Scene kinds: ENTRY, LOBBY and GAME, then tutorial versions of the lobby and the game.
/// </summary>
public enum SceneType
{
    ENTRY,
    LOBBY,
    GAME,
	TUTORIAL_LOBBY,
	TUTORIAL_GAME,
}
