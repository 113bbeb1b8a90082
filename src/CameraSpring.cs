using System;
using UnityEngine;

/// <summary>
/// One-dimensional damped spring stepped forward with explicit Euler integration.
/// </summary>
public class CameraSpring 
{
	float m_position, m_springK, m_dampingK, m_velocity;
	
	public CameraSpring( float springK, float dampingK ) 
	{
		m_position = 0;
		m_springK = springK;
		m_dampingK = dampingK;
		m_velocity = 0;
	}
	
	public CameraSpring( float springK ) 
	{
		m_position = 0;
		m_springK = springK;
		// Damping of 2 * sqrt(k) is critical damping for a unit mass, so k = 4 gives 4.
		m_dampingK = 2.0f * Mathf.Sqrt( springK );
		m_velocity = 0;
	}
	
	public void updateSpring( float target, float time ) 
	{
		//This formula is really just a formula to accelerate it towards the target.
		//Dampening is the force to return it to a stable position (0 velocity).
		
		float springForce = (m_position - target) ;	//Spring force is proportional to the difference from the target
		
		float acceleration = springForce * -m_springK;
		
		//Apply the dampening force to the acceleration
		acceleration -= m_velocity * m_dampingK;
		
		//Update the velocity
		m_velocity += acceleration * time;
		
		// Resets the velocity to zero when it becomes NaN or positive infinity.
		if( float.IsNaN(m_velocity) || m_velocity == Single.PositiveInfinity)
		{
			m_velocity = 0.0f;
		}
	
		//Update the new Position
		m_position += m_velocity * time;
	}

	public float getDampingK() 
	{
		return m_dampingK;
	}
	
	public void setDampingK( float dampingK ) 
	{
		m_dampingK = dampingK;
	}
	
	public float getPosition() 
	{
		return m_position;
	}
	
	public void setPosition( float position )
	{
		m_position = position;
	}
	
	public float getSpringK() 
	{
		return m_springK;
	}
	
	public void setSpringK( float springK ) 
	{
		m_springK = springK;
	}
	
	public float getVelocity() 
	{
		return m_velocity;
	}
	
	public void setVelocity( float velocity ) 
	{
		m_velocity = velocity;
	}
}
