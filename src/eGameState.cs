/// <summary>
/// Lists game states, from loading and menus through play to game over.
/// </summary>
public enum eGameState
{
	LOADING = 0,
	MAIN_MENU = 1,
	IN_GUI = 2,
	WAITING_START = 3,
	PLAYING = 4,
	GAME_OVER = 5,
	SHOWING_GAME_TUTORIAL = 6
};
