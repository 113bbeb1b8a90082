/*
 * Tests the cloud save with two profile starts that use the same BKSave snapshot.
 */
using System.Collections.Generic;
using Prime31;
using Xunit;

/// <summary>The cloud save: the first load uploads the profile, a later one merges it.</summary>
public class CloudTests
{
	[Fact]
	public void TheProfileGoesUpToTheCloudAndComesBackMerged()
	{
		Play.Start(new Dictionary<string, int> { { "bestDistance", 900 }, { "bananaTotal", 50 }, { "bananaCurrent", 50 }, { "doubleBananasUtil", 3 } });
		// Deleting first makes the load find no save, and showICloudMsg is then set.
		PlayGameServices.deleteSnapshot("BKSave");
		PlayGameServices.loadSnapshot("BKSave");
		Assert.Equal(1, ProfileManager.getData(ProfileData.showICloudMsg));

		// This profile holds smaller values; after the load and a short wait, the larger best
		// distance, bananas and doubleBananasUtil from the first profile come back.
		Play.Start(new Dictionary<string, int> { { "bestDistance", 100 }, { "doubleBananasUtil", 1 }, { "cloudEnabled", 2 }, { "showICloudMsg", 1 } });
		PlayGameServices.loadSnapshot("BKSave");
		Play.Do("wait 0.1");

		Assert.Equal(900, ProfileManager.getData(ProfileData.bestDistance));
		Assert.Equal(50, Play.Shop.currentBananas());
		Assert.Equal(3, ProfileManager.getData(ProfileData.doubleBananasUtil));
	}
}
