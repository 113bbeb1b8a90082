using UnityEngine;

/// <summary>
/// A pickup the gorilla rides once it reaches it; which ride is given by the animal's id.
/// </summary>
public class Animal : Pickup
{
	protected Vector2 _velocity;
	protected bool _pickAnimalSuccess;

	public override void onInit()
	{
		base.onInit();
		_velocity = Vector2.zero;
		_pickAnimalSuccess = false;
	}

	public override void objectUpdate()
	{
		if (!checkUpdate())
			return;

		animalUpdate(Globals.customDt);
	}

	protected virtual void animalUpdate(float dt)
	{
	}

	/// <summary>
	/// A refused ride leaves the animal where it is.
	/// </summary>
	protected override void onPick()
	{
		_pickAnimalSuccess = _mainChar.pickAnimal(bkId);
		if (_pickAnimalSuccess)
			StoreIntoPool();
	}
}
