// A plain stand-in for the AdColony SDK: only the zone type the game names.
public enum ADCVideoZoneType { None }
