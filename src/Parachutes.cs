/// <summary>
/// Values run 0 to 16, seventeen designs, matching ProfileData's seventeen parachute keys.
/// </summary>
public enum Parachutes {
	Leaf = 0,
	// The default parachute comes free, so it never counts as bought.
	None = Leaf,
	CheetahsFur = 1,
	DragonKongZ = 2,
	MinistryOfDefense = 3,
	TrasureMap = 4,
	PirateFlag = 5,
	BananaPeel = 6,
	Camouflage = 7,
	SuperKong = 8,
	WheresMyBra = 9,
	Feather = 10,
	Octopus = 11,
	ChewingGumBubble = 12,
	AmericanFlag = 13,
	Ladybug = 14,
	Flower = 15,
	AngelWings = 16
}
