/// <summary>
/// CAVE is -1, so an area value is not a zero-based index. NUMBER_OF_FLOORS counts all five areas
/// although the highest value is 3.
/// </summary>
public enum eArea
{
	CAVE = -1,
	JUNGLE = 0,
	TREE_TOP = 1,
	UNDERWATER = 2,
	BEACH = 3,
	// The main area, the jungle of the lost city.
	AREA_MAIN = JUNGLE,
	LOST_CITY = JUNGLE,

	NUMBER_OF_FLOORS = 5
}
