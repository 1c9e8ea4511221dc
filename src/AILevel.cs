/// <summary>
/// Difficulty levels in the order GameDataManager cycles them: easy, normal, hard.
/// </summary>
public enum AILevel
{
	latwy,
	normalny,
	trudny
}
