/*
 * A pooled platform piece that carries its ground type, its area and whether grass may be placed
 * on it.
 */
using UnityEngine;

public class Platform : BKObject
{
	public GroundType groundType;

	public eArea area;

	public bool canHaveGrass;
}
