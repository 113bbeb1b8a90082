/// <summary>
/// Item numbers of the cloud save keys ("pi_" + value), in the order of LoadOldData.PowerUps.
/// </summary>
public enum PowerUpType
{
	BANANA_RAINBOW,
	TOUCAN,
	MAGNET,
	BOAR,
	GIRAFFE,
	GLIDE,
	ONE_UP,
	SMALL_BOOST,
	BIG_BOOST,
	FULL_POWER_BAR,
	WATER_BOUNCE,
	FORCE_BOOST,
	TURTLE,
	TREASURE,
	BANANA_DASH,
	SNAKE
}
