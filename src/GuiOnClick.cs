using UnityEngine;

public class GuiOnClick : MonoBehaviour 
{
	/// <summary>
	/// Every click goes to one handler that dispatches on the GameObject's name, so renaming an
	/// object changes what it does.
	/// </summary>
	public void OnClick()
	{
		string name = gameObject.name;//Get the object name which has the script attached
		Singleton<GuiFunctionality>.Instance.onClickGeneric(name);//Call to generic function to categorize what has been pressed
	}
}
