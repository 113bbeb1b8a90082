/*
 * Animates bananas and hearts flying from a source object to the stash counters, using fixed pools
 * of FlyingGameObject. A throw claims a free pooled object, records its path and timing, and adds
 * it to activeObjects. The object stays inactive until the lower-case update runs. Each update
 * call first waits out the delay, then moves the object at constant speed in unscaled time. After
 * arrival it lingers briefly and then credits the stash. A throw made while the pool is exhausted
 * is only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectThrower : MonoBehaviour {
	
	public FlyingGameObject[] bananaPool;
	public FlyingGameObject[] heartPool;

	public AudioClip bananaSound;

	private List<FlyingGameObject> activeObjects = new List<FlyingGameObject>();

	public void OnEnable()
	{

	}
	
	public void OnDisable()
	{

	}

	/// <summary>
	/// Returns the first free banana, marking it used and restarting its delay counter, or null
	/// when all are in use.
	/// </summary>
	private FlyingGameObject getUnusedBanana() {
		for(int i=0; i<bananaPool.Length; i++) {
			FlyingGameObject banana = bananaPool[i];
			if(!banana.used) {
				banana.used = true;
				banana.timeCounter = 0;
				return banana;
			}
		}
		
		return null;
	}

	private FlyingGameObject getUnusedHeart() {
		for(int i=0; i<heartPool.Length; i++) {
			FlyingGameObject heart = heartPool[i];
			if(!heart.used) {
				heart.used = true;
				heart.timeCounter = 0;
				return heart;
			}
		}

		return null;
	}

	/// <summary>
	/// The object is not activated here; update does that once the delay elapses. endPos is
	/// captured now from the banana counter's position.
	/// </summary>
	public void throwBanana(GameObject referenceObject, int bananaAmmount, float timeInSeconds, float waitInSeconds=0) {
		FlyingGameObject banana = getUnusedBanana();
		if(banana != null) {
			banana.isHeart = false;
			banana.referenceObject = referenceObject;
			banana.startingPos = referenceObject.transform.position;
			banana.endPos = Singleton<ShopManager>.Instance._stash.BananaCounter.gameObject.transform.position;
			banana.ammountToAdd = bananaAmmount;
			banana.timeInSeconds = timeInSeconds;
			banana.waitInSeconds = waitInSeconds;
			banana.resetPosition();
			banana.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ThreadSafeRandom.ThisThreadsRandom.Next(-15, 16)));
			activeObjects.Add(banana);
		}
		else {
			Debug.Log ("BananaThrower: NOT ENOUGH BANANAS IN POOL");
		}
	}

	public void throwHeart(GameObject referenceObject, int heartAmmount, float timeInSeconds, float waitInSeconds=0) {
		FlyingGameObject heart = getUnusedHeart();
		if(heart != null) {
			heart.isHeart = true;
			heart.referenceObject = referenceObject;
			heart.startingPos = referenceObject.transform.position;
			heart.endPos = Singleton<ShopManager>.Instance._stash.HeartCounter.gameObject.transform.position;
			heart.ammountToAdd = heartAmmount;
			heart.timeInSeconds = timeInSeconds;
			heart.waitInSeconds = waitInSeconds;
			heart.resetPosition();
			heart.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ThreadSafeRandom.ThisThreadsRandom.Next(-15, 16)));

			activeObjects.Add(heart);
		}
		else {
			Debug.Log ("BananaThrower: NOT ENOUGH BANANAS IN POOL");
		}
	}

	public void update() {

		// Iterates backwards so arrived objects can be removed from activeObjects during the loop.
		for (int i = activeObjects.Count - 1; i >= 0; i--) {
			FlyingGameObject flyingObject = activeObjects[i];
			// The arrival test uses signed differences: with endPos.x 5, a position of 4.99 gives
			// 0.01 and passes, and so does any position past the target in +x. The same applies to
			// y.
			if(flyingObject.endPos.x - flyingObject.getCurrentPosition().x <= .02f) {
                if (flyingObject.endPos.y - flyingObject.getCurrentPosition().y <= .02f) {
                    if (flyingObject.waitForDeath < 0f)
                    {
                        flyingObject.setActive(false);
                        flyingObject.used = false;
                        activeObjects.Remove(flyingObject);
                        if (flyingObject.isHeart)
                        {
                            Singleton<ShopManager>.Instance._stash.addTempHearts(flyingObject.ammountToAdd);
                        }
                        else
                        {
                            Singleton<ShopManager>.Instance._stash.addTempBananas(flyingObject.ammountToAdd);
                        }
                        Singleton<SoundManager>.Instance.playSound(bananaSound, false);
                    }
                    else
                    {
                        // During the linger, the sprite is hidden and the object is pinned at
                        // endPos. The stash is credited and the object returned to the pool only
                        // once waitForDeath drops below 0.
                        flyingObject.waitForDeath -= Time.unscaledDeltaTime;
                        flyingObject.setBananaActive(false);
                        flyingObject.transform.position = flyingObject.endPos;
                    }
                    continue;
				}
			}

			// timeCounter grows only while waiting, and the object starts moving on the first
			// frame after the counter exceeds waitInSeconds.
			if (flyingObject.waitInSeconds < flyingObject.timeCounter) {
					if(!flyingObject.isActive()) {
						flyingObject.setActive(true);
						// The start is re-read from the reference object, so a source that moved
						// during the delay is used from its new position.
						flyingObject.startingPos = flyingObject.referenceObject.transform.position;
						flyingObject.resetPosition();
					}

					// The speed is the full distance over timeInSeconds per second. For example, a
					// 3-unit x gap and 1.5 seconds give 2 units per second, about 0.033 per frame
					// at 60 fps.
					float x = flyingObject.endPos.x - flyingObject.startingPos.x;
					float y = flyingObject.endPos.y - flyingObject.startingPos.y;
					flyingObject.movePosition(
					                          (x/flyingObject.timeInSeconds) * Time.unscaledDeltaTime,
					                          (y/flyingObject.timeInSeconds) * Time.unscaledDeltaTime
					                          );
			}
			else {
				flyingObject.timeCounter += Time.unscaledDeltaTime;
			}
		}
	}
	
}
