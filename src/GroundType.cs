/// <summary>
/// Kind of ground a platform is, set on each platform in the scene.
/// </summary>
public enum GroundType
{
}
