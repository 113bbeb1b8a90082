/// <summary>
/// The treetop area. A fall out of it lands on the giraffe while it has bounces left; it gets one
/// bounce per level of the giraffe power-up each time the treetop is entered.
/// </summary>
public class Treetop : Area
{
	public Giraffe giraffe;

	public override void setAreaActive(bool active)
	{
		base.setAreaActive(active);
		if (active)
			giraffe.bounces = Singleton<ShopManager>.Instance.getItemLevel(ShopManager.Items.Giraffe);
	}

	public bool tryGiraffeBounce()
	{
		return giraffe.tryBounce();
	}
}
