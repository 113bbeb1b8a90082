using System.Collections.Generic;

/// <summary>
/// Base for all achievements, the same design as Mission. Subclasses listen to GameStats and
/// ProfileManager events and report a current value; progress goes to the social manager in 0 to
/// 100 units, where 100 is referenceValue reached. A completed achievement reports nothing again.
/// </summary>
public abstract class BKAchievement
{
	public string serviceID;
	public BKAchievementData data;
	protected double referenceValue;
	protected int currentValue;

	public static List<BKAchievement> _achievementList = new List<BKAchievement>();

	public BKAchievement(string outerID, double referenceValue)
	{
		this.serviceID = Constants.getRealServiceID(outerID);
		this.referenceValue = referenceValue;
		takeData();
	}

	/// <summary>
	/// Progress starts from what the social back end holds.
	/// </summary>
	private void takeData()
	{
		data = Singleton<BKSocialManager>.Instance.getAchievementData(serviceID);
		currentValue = (int)(data.getProgress() * referenceValue / 100);
	}

	public abstract void registerEvents();

	public abstract void unregisterEvents();

	protected void updateAchievementCurrentValue(int value)
	{
		if (Singleton<BKSocialManager>.Instance.isAchievementComplete(this))
			return;

		currentValue = value;
		double progress = System.Math.Min(100.0, currentValue * 100.0 / referenceValue);
		// Only a change of progress is sent, so repeated events do not reach the service.
		if (progress != data.getProgress())
		{
			Singleton<BKSocialManager>.Instance.updateAchievementStatus(this, progress);
			data.setProgress(progress);
		}
	}

	protected void incrementAchievementCurrentValue(int value)
	{
		updateAchievementCurrentValue(currentValue + value);
	}

	protected void completeAchievement()
	{
		if (Singleton<BKSocialManager>.Instance.isAchievementComplete(this))
			return;

		Singleton<BKSocialManager>.Instance.unlockAchievement(this);
		data.setProgress(100);
	}

	private static void registerAchievement(BKAchievement achievement)
	{
		_achievementList.Add(achievement);
		achievement.registerEvents();
	}

	/// <summary>
	/// Creates every achievement once and registers its events; on a later start the achievements
	/// only take their data from the new social back end. The outer ids are the game's name, as the
	/// product title gives it, then the achievement's.
	/// </summary>
	public static void initAchievements()
	{
		if (_achievementList.Count > 0)
		{
			for (int i = 0; i < _achievementList.Count; i++)
				_achievementList[i].takeData();
			return;
		}

		string game = Constants.GAME_NAME_IN_PRODUCT_TITLE.Trim('(', ')').Replace(" ", "") + "_";

		registerAchievement(new Repdigit(game + "Repdigit"));
		registerAchievement(new StupidMonkey(game + "StupidMonkey", 50));
		registerAchievement(new SeeYouLaterAlligator(game + "SeeYouLaterAlligator", 10));
		registerAchievement(new Tarzan(game + "Tarzan", 5));
		registerAchievement(new Speeding(game + "Speeding", 100));
		registerAchievement(new Stuntman(game + "Stuntman", 200));
		registerAchievement(new PotOfGold(game + "PotOfGold", 100));
		registerAchievement(new Magneto(game + "Magneto", 1000));
		registerAchievement(new ShoppingTour(game + "ShoppingTour", 20));
		registerAchievement(new SonicSpeed(game + "SonicSpeed"));
		registerAchievement(new Marathon(game + "Marathon", 50000));
		registerAchievement(new LoseGround(game + "LoseGround"));
		registerAchievement(new TheGiraffeWatchesYou(game + "TheGiraffeWatchesYou", 50));
		registerAchievement(new Rodeo(game + "Rodeo", 50));
		registerAchievement(new ILoveFlowers(game + "ILoveFlowers", 100));
		registerAchievement(new JumpStarter(game + "JumpStarter", 10));
		registerAchievement(new SparklingWater(game + "SparklingWater", 100));
		registerAchievement(new RainbowReef(game + "RainbowReef", 50));
		registerAchievement(new SonicBoom(game + "SonicBoom", 3));
		registerAchievement(new TastesLikeChicken(game + "TastesLikeChicken", 10));
		registerAchievement(new PrimateBate(game + "PrimateBate", 50));
		registerAchievement(new LivingCactus(game + "LivingCactus", 50));
		registerAchievement(new TankRiding(game + "TankRiding", 100));
		registerAchievement(new ScubaDiver(game + "ScubaDiver", 5000));
		registerAchievement(new JumpCrabsBeach(game + "BeachAchievement1", 50));
		registerAchievement(new JumpFrogsBeach(game + "BeachAchievement2", 50));
		registerAchievement(new PunchedByCrabsBeach(game + "BeachAchievement3", 50));
		registerAchievement(new RideSnakesBeach(game + "BeachAchievement4", 20));
		registerAchievement(new RunUnderCrabsBeach(game + "BeachAchievement5", 50));
		registerAchievement(new SinkCastlesBeach2(game + "BeachAchievement6", 50));
		registerAchievement(new SwipeDownFrogsBeach(game + "BeachAchievement7", 50));
	}
}
