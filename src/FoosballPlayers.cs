/// <summary>
/// The two sides of the table; sent over the network as 0 and 1.
/// </summary>
public enum FoosballPlayers
{
	Player1,
	Player2
}
