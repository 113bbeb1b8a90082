/// <summary>
/// A shop entry the equip and unequip buttons act on.
/// </summary>
public interface Equipable {
	bool equip();

	bool unequip();

	bool isEquipped();
}
