/*
 * Checks popups, the option toggles, the statistics screen and the back key. Tests click buttons
 * by name through Play.Do and read the screen's labels with its show command. Expected text is
 * built through Localization.Get, so the checks do not depend on the language. Some tests read the
 * profile after a click to see that the choice was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The interface: popups, toggles, the options and the statistics.</summary>
public class InterfaceTests
{
	[Fact]
	public void APopupRunsTheAnswerBeforeClosingAndCanStayOpen()
	{
		Play.Start();
		Popup popup = Singleton<Popup>.Instance;
		List<string> order = new List<string>();
		// The yes answer records whether the popup is still open while it runs, then asks for the
		// next close to be skipped.
		popup.showPopup(Popup.PopupType.YES_NO_POPUP, "closeGameMessage", () => { order.Add("yes:" + popup.isPopupActive()); popup.avoidNextPopupClose(); }, () => order.Add("no"));
		popup.showPopup(Popup.PopupType.CONTINUE_POPUP, "ctNotConnected");
		Play.Do("wait 0.1");
		// The continue popup opened second waits; the yes/no message is the one shown.
		Assert.Contains("CenteredLabel: " + Localization.Get("closeGameMessage"), Play.Do("show"));

		Play.Do("click YesButton");
		Assert.Equal(new List<string> { "yes:True" }, order);
		// Because the close was skipped, the popup stays open and now shows the waiting message.
		Assert.True(popup.isPopupActive());
		Assert.Contains("CenteredLabel: " + Localization.Get("ctNotConnected"), Play.Do("show"));

		Play.Do("click ContinueButton", "wait 0.1");
		Assert.False(popup.isPopupActive());
		// Once the last popup closes, no NoButton is left in the scene.
		Assert.Null(Scenes.Find("NoButton", 1));
	}

	[Fact]
	public void TheSoundToggleMutesAndIsSaved()
	{
		Play.Start();
		Play.Do("click OptionsButton", "wait 6");
		UIButtonToggle toggle = Singleton<GuiFunctionality>.Instance._toggleSound;
		// The toggle starts off on a fresh profile.
		Assert.False(toggle.toggle);

		Play.Do("click SoundButton");
		Assert.True(Singleton<SoundManager>.Instance.isSoundMuted());
		Assert.True(toggle.toggle);
		Assert.Equal(1, ProfileManager.getData(ProfileData.soundMuted));

		// After the restart, the saved soundMuted value mutes the sound again and sets the toggle.
		Play.Restart();
		Assert.True(Singleton<SoundManager>.Instance.isSoundMuted());
		Assert.True(Singleton<GuiFunctionality>.Instance._toggleSound.toggle);
	}

	[Fact]
	public void TheTutorialOptionSwitchesTheTutorialOnAndOff()
	{
		Play.Start();
		Play.Do("click OptionsButton", "wait 6");
		Assert.Contains("_optionsTutorialButton: " + Localization.Get("btnTutorialoffOptions"), Play.Do("show"));
		Play.Do("click TutorialButton");
		// The click stores 2 where the fresh profile had 1, and the button's label changes with
		// it.
		Assert.Equal(2, ProfileManager.getData(ProfileData.tutorialEnabled));
		Assert.Contains("_optionsTutorialButton: " + Localization.Get("btnTutorialonOptions"), Play.Do("show"));
	}

	[Fact]
	public void TheStatisticsShowTheProfile()
	{
		Play.Start(new Dictionary<string, int> { { "bestDistance", 321 } });
		Play.Do("click StatsButton", "wait 6");
		List<string> shown = Play.Do("show");
		Assert.Contains("titleText: " + Localization.Get("stat_bestDistance"), shown);
		Assert.Contains("valueText: 321", shown);
	}

	[Fact]
	public void TheBackKeyPausesARunAndResumesIt()
	{
		Play.Start();
		Play.Run();
		// Waits up to 6 seconds for the interface animation to end, before pressing back.
		Assert.True(Play.Until(() => !Singleton<GuiManager>.Instance.isBeingAnimated(), 6));
		Play.Do("back");
		Assert.True(Play.Logic.isPaused());
		Assert.Contains("_titleLargeText: " + Localization.Get("ctCurrentmissionPause"), Play.Do("show"));
		Play.Do("click Resume");
		// Resuming can take up to 7 seconds, after which the run is going again.
		Assert.True(Play.Until(() => !Play.Logic.isPaused(), 7));
		Assert.True(Play.Logic.isGameRunning());
	}
}
