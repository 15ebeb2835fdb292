// Stand-in for Google Play Games' multiplayer types: types only, as the game's delegates name them.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}
