/// <summary>
/// Ids of the pooled particles. ParticlePoolManager keeps one list per value up to Count, so Count
/// stays last.
/// </summary>
public enum BKParticleId
{
	BananaSkinParticleNormal,
	Bubbles,
	Bubbles2,
	Count
}
