/// <summary>
/// A shop entry the buy button can buy.
/// </summary>
public interface Buyable {
	bool buy();

	bool isBought();
}
