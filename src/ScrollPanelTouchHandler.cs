using UnityEngine;

public class ScrollPanelTouchHandler : MonoBehaviour 
{
	public void OnClick()
	{
		//Scroll all the object and look for the one that is being pressed is in his area and press in there
		GameObject scrollContainer = Singleton<GuiFunctionality>.Instance._scrollContainer;
		// The cursor and every bar edge use the same 320 factor, so all of them must change
		// together.
		float cursorY = (UICamera.lastWorldPosition.y * 320);
		
		for(int i = 0; i < scrollContainer.transform.childCount; i++)
		{
			BarItem barI = scrollContainer.transform.GetChild(i).gameObject.GetComponent<BarItem> ();
			
			//get maxY and minY
			float maxY = (barI.BackGround.transform.position.y * 320 + barI.BackGround.localSize.y / 2);
			// An open bar reaches down to the bottom edge of its open background.
			float minY = barI.isOpen() ? (barI.BackGroundOpenB.transform.position.y * 320 - barI.BackGroundOpenB.localSize.y / 2) : 
				(barI.BackGround.transform.position.y * 320 - barI.BackGround.localSize.y / 2);
			
			//Check if the cursor is there
			if(minY < cursorY && maxY > cursorY)
			{
				barI.open(!barI.isOpen(), true);
				// Only the first bar found under the cursor toggles.
				break;
			}
		}
	}
}
