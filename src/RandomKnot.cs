/*
 * When enabled, activates one randomly chosen knot and deactivates all the others; an empty array
 * does nothing.
 */
using UnityEngine;

public class RandomKnot : MonoBehaviour
{
	public GameObject[] knots;
	
	void OnEnable ()
	{
		if(knots.Length == 0)
		{
			return;
		}
		
		int randomIndex = Random.Range(0, knots.Length);
		
		for(int i = 0; i < knots.Length; ++i)
		{
			knots[i].SetActive( i == randomIndex );
		} 
	}
}
