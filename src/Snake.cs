/*
 * Moves a snake in a straight line at constant velocity and shows a canopy when it starts. The
 * first time its x falls 0.8 units behind the main character, it counts one avoided snake.
 */
using UnityEngine;

public class Snake : Animal {
	private bool avoided;

	public override void onInit () {
		base.onInit ();
		Singleton<CanopyManager>.Instance.showStartCanopy(_position);
		avoided = false;
	}

	protected override void animalUpdate (float dt) {
		_position += _velocity * dt;
		_cachedTransform.position = _position;
		if(!avoided){
			if( _position.x + 0.8f < Singleton<GameLogic>.Instance.mainChar.getPosition().x){
				avoided = true;
				GameStats.addValue(Stats.AVOIDED_SNAKES, 1);
			}
		}
	}

	public override void onStore () {
		base.onStore();
		// The start canopy is ended here only when _pickAnimalSuccess is false.
		if(!_pickAnimalSuccess){
			Singleton<CanopyManager>.Instance.endStartCanopy();
		}
	}
}
