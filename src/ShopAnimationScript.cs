/*
 * Sizes the shop scroll panel to the space between the shop top bar and the bottom of the GUI
 * camera's view. It stores the resulting start Y in Constants, moves the scroller there and resets
 * its scroll position.
 */
using UnityEngine;

public class ShopAnimationScript : Singleton<ShopAnimationScript>
{
    [HideInInspector]
    public bool set;

    public void execute()
    {
        // Runs only on the first call; set then stays true, so later calls do nothing.
        if (!set)
        {
            set = true;
            Camera guiCamera = Singleton<GuiFunctionality>.Instance.guiCamera;
            Bounds bounds = guiCamera.OrthographicBounds();
            float y = Singleton<GuiFunctionality>.Instance.shopTopBarPosition.position.y;
            float screenBottom = guiCamera.transform.position.y - bounds.extents.y;
            UIScrollView scroller = Singleton<ShopManager>.Instance.scroller;
            // The world-space gap is scaled by 320 and reduced by 14, so a gap of 1.5 gives a
            // height of 466.
            float panelHeight = (y - screenBottom) * 320f - 14f;
            Vector2 viewSize = scroller.panel.GetViewSize();
            // Centres the panel within the current view height, then shifts by -52; a view of 600
            // and a panel of 466 give -52 + 67 = 15.
            Constants.GUI_SCROLL_START_POSITION_Y = -52f + (viewSize.y - panelHeight) / 2f;
            Vector3 localPosition = scroller.transform.localPosition;
            scroller.transform.localPosition = new Vector3(localPosition.x, Constants.GUI_SCROLL_START_POSITION_Y, localPosition.z);
            scroller.panel.SetRect(0f, 0f, viewSize.x, panelHeight);
            scroller.ResetPosition();
        }
    }
}
