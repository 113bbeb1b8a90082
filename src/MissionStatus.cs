/// <summary>
/// Ordered by progress, so a higher value wins when the cloud copy is merged. A mission that is
/// offered is already being played: Availible and InProgress are the same state, which a new
/// mission holds, so it can be picked as the next mission and won.
/// </summary>
public enum MissionStatus
{
	Availible = 0,
	InProgress = 0,
	NotResolved = 1,
	Finnished = 2
}
