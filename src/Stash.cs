/*
 * Shows banana and heart totals that include amounts not yet committed. The add methods collect
 * into local counters, and commitTempValues passes them to ShopManager and zeroes them. Each
 * change only sets a dirty flag, so Update rebuilds the labels at most once per frame.
 */
using UnityEngine;

public class Stash : MonoBehaviour
{
    public UILabel BananaCounter;

    public UILabel HeartCounter;

    private bool _dirty;

    private int bananas;

    private int hearts;

    public void Start()
    {
        updateTexts();
    }

    private void updateTexts()
    {
        // Adds the pending amount to the stored total: 120 stored plus 30 pending shows 150.
        BananaCounter.text = (Singleton<ShopManager>.Instance.currentBananas() + bananas).ToString();
        HeartCounter.text = (Singleton<ShopManager>.Instance.currentHearts() + hearts).ToString();
    }

    public void addTempBananas(int tempValue)
    {
        bananas += tempValue;
        Dirt();
    }

    public void addTempHearts(int tempValue)
    {
        hearts += tempValue;
        Dirt();
    }

    public void commitTempValues()
    {
        Singleton<ShopManager>.Instance.addBananas(bananas);
        Singleton<ShopManager>.Instance.addHearts(hearts);
        bananas = 0;
        hearts = 0;
        Dirt();
    }

    public void Dirt()
    {
        _dirty = true;
    }

    public void Update()
    {
        if (_dirty)
        {
            updateTexts();
            _dirty = false;
        }
    }
}
