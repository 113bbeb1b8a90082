/*
 * Static helpers. One shuffles an array in place with Fisher–Yates, using a generator seeded from
 * the frame time. The other returns the whole UTC hours since the Windows file-time epoch.
 */
using System;
using UnityEngine;

public class BKUtils
{
    public static void shuffleArray<T>( T[] array ) 
	{
		System.Random rng = new System.Random((int)(Time.deltaTime * 1000f));
		int n = array.Length;
		
		for( int i = 0; i < n; i+=1 ) 
		{
			// Here r falls in [i, n-1] because NextDouble is below 1, so each slot takes an item
			// from the part of the array not yet fixed.
			int r = i + (int)(rng.NextDouble() * (n - i));
			T t = array[r];
			array[r] = array[i];
			array[i] = t;
		}
	}

    /**
     * @return number of hours since 01 Jan 1601 in UTC
     */
    public static int getHoursSince1601() {
        long timeFromTicks = DateTime.Now.ToFileTimeUtc();

        // File time counts 100-nanosecond ticks, so the divisions turn it into milliseconds, then
        // seconds, minutes and hours.
        double dt = timeFromTicks / 10000.0 / 1000.0 / 60.0 / 60.0;

        return(int) Math.Floor(dt);
    }
}
