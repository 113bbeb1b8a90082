/// <summary>
/// Marks shop entries bought by levels.
/// </summary>
public interface Levelable {
}
