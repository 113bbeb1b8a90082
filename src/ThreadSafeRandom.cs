/*
 * Gives each thread its own lazily created Random, seeded from the tick count and thread id.
 */
using System;
using System.Threading;

/// <summary>
/// Thread safe random generator.
/// </summary>
public static class ThreadSafeRandom {
	/// <summary>
	/// ThreadStatic gives each thread a separate field that starts null, hence the lazy creation in
	/// the getter.
	/// </summary>
	[ThreadStatic]
	private static Random Local;
	
	public static Random ThisThreadsRandom{
		get{
			return Local ?? (Local = new Random(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId));
		}
	}
}
