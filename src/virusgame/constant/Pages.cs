namespace fenlaro.virusgame.constant
{
	/// <summary>
	/// The game's pages in AddPage order; each name is its page prefab's resource path.
	/// </summary>
	public enum Pages
	{
		MAIN_MENU,
		INSTRUCTIONS,
		GAME,
		GAME_OVER,
		LEADERBOARD_SELECT,
		LEADERBOARD_FACEBOOK,
		SETTINGS,
		ABOUT,
		SHOP
	}
}
