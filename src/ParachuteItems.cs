/// <summary>
/// Parachute numbers of the cloud save keys ("pp_" + value), in the order of ProfileData.parachute1
/// to parachute17.
/// </summary>
public enum ParachuteItems
{
	DEFAULT,
	TOUCAN,
	RED,
	FAST,
	LONG_GLIDE,
	CAMOUFLAGE,
	BOOSTER,
	SPARE_BUTTERFLY,
	YELLOW_BLUE,
	PRETZEL,
	PINEAPPLE,
	GOLD,
	ELASTIC,
	PICNIC,
	SHINING,
	RAINBOW,
	POKA_PINEAPPLE
}
