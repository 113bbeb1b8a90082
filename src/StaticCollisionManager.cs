/*
 * Keeps a list of axis-aligned boxes in 2D for static level geometry. It reports every box that
 * overlaps a query box to the given CollisionInterface.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticCollisionManager : Singleton<StaticCollisionManager>
{

    public struct BkCollider
    {
        public Vector2 center;
        public Vector2 extents;
        public GameObject gameObject;
        public CollisionType collisionType;
    }

    public enum CollisionType
    {
        None,
        Platform,
        BreakablePlatform,
        Ground,
        BreakableGround,
        PlatformObstacle,
        Obstacle,
        Player
    }

    private List<BkCollider> _staticColliders = new List<BkCollider>();
    
    public void checkCollisions(BkCollider collider, CollisionInterface inter)
    {
        for (int i = 0; i < this._staticColliders.Count; i++)
		{
            // The test uses strict less-than, so boxes that only touch at an edge don't count as a
            // hit.
            if (this.DoBoxesIntersect(collider, _staticColliders[i]))
            {
                inter.hitSomething(_staticColliders[i]);
            }
		}
    }

    public BkCollider addStaticCollider(Vector3 center, Vector3 size, GameObject go, CollisionType type)
    {
        BkCollider temp;
        temp = new BkCollider();
        temp.center = center;
        // The z parts of center and size are dropped when the struct stores them as Vector2.
        temp.extents = size * 0.5f;
        temp.gameObject = go;
        temp.collisionType = type;
        _staticColliders.Add(temp);
        return temp;
    }

    public void removeStaticCollider(BkCollider collider)
    {
        // Removal matches by struct equality, so pass in the value that addStaticCollider
        // returned.
        this._staticColliders.Remove(collider);
    }

    private bool DoBoxesIntersect(BkCollider a, BkCollider b)
    {
      return (Mathf.Abs(a.center.x - b.center.x) < (a.extents.x + b.extents.x)) &&
             (Mathf.Abs(a.center.y - b.center.y) < (a.extents.y + b.extents.y));
    }


}
