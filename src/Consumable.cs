/// <summary>
/// Marks shop entries that are used up one at a time.
/// </summary>
public interface Consumable {
}
