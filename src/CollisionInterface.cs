/// <summary>
/// Receiver of the hits StaticCollisionManager.checkCollisions finds.
/// </summary>
public interface CollisionInterface {
	void hitSomething(StaticCollisionManager.BkCollider collider);
}
