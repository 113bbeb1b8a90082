/*
 * A bootstrap scene. It lowers the resolution on tall screens, then after a short wait shows the
 * loading visuals and initializes the ad manager. It then loads the main level asynchronously, and
 * Update mirrors that load's progress into the progress bar; ads are allowed only once loading
 * completes.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	public UI2DSprite progressBar;

	public GameObject loadingImage;
	public GameObject hudImages;

	private AsyncOperation async;
	
	void Awake()
	{
		// Turning vSync off lets the frame rate follow Application.targetFrameRate instead of the
		// display refresh.
		QualitySettings.vSyncCount = 0;
	}

	IEnumerator Start ()
	{
		adjustResolution();

		yield return new WaitForSeconds(0.1f);

		loadingImage.SetActive(true);
		hudImages.SetActive(true);
		
		BKAdManager.init();

		// Update reads async every frame, so the bar stays still until Load has started the
		// operation.
		StartCoroutine ("Load");
	}

	IEnumerator Load ()
	{
		async = Application.LoadLevelAsync("BK_FirstPlayable");

		yield return async;
		Debug.Log("Loading complete");

		BKAdManager.canShowAd = true;
	}
	
	void Update()
	{

		if(async != null)
		{
			progressBar.fillAmount = async.progress;
		}
	}

	private void adjustResolution()
	{
		// One specific device model string skips the resize and keeps its native resolution.
		if(SystemInfo.deviceModel.Equals("motorola Nexus 6"))
		{
			return;
		}
		
		float xRes = Screen.currentResolution.width;
		float yRes = Screen.currentResolution.height;

		// Keeps the aspect ratio when capping the height. For example, a 1920x1080 resolution
		// gives a factor of 0.5625, and the new width is 800 / 0.5625, about 1422, so the screen
		// is set to 1422x800 at 60 Hz.
		float aspFactor = yRes / xRes;

		// Max mobile resolution
		float maxRes = 800f;

		if(yRes > maxRes)
		{
			float xResFactor = maxRes/aspFactor;

			Screen.SetResolution((int)xResFactor, (int)maxRes, true, 60);
		}
	}
}
