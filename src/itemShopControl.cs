/*
 * One shop item. Each time it is enabled it rolls a new price. buy checks the saved coins, applies
 * the item by its data name, charges the price, saves, and tells ShopManager that the wealth
 * changed.
 */
using UnityEngine;

public class itemShopControl : MonoBehaviour
{

    #region prefabobjects
    public string _dataName;
    public UILabel _lb;
    public int minPrice, maxPrice;
    #endregion
    #region Fields
    private float _Price;

    #endregion

    void OnEnable()
    {
        // Both bounds are ints, so the integer overload is used and maxPrice is excluded: bounds
        // of 100 and 200 give a price from 100 to 199.
        _Price = Random.Range(minPrice, maxPrice);
        _lb.text = "$ " + _Price;
    }
    public void buy()
    {
        if (ApplicationModel.Coin >= _Price)
        {
            gameObject.SetActive(false);

            // GoldControl reads the two flags set here to raise rewards; an unknown name still
            // charges the price.
            switch (_dataName)
            {
                case "boom":
                    ApplicationModel.BoomCount += 1;
                    break;
                case "strength":
                    ApplicationModel.StrenthCnt += 1;
                    break;
                case "ruby":
                    PlayerPrefs.SetInt("itemkc", 1);
                    break;
                case "grass":
                    PlayerPrefs.SetInt("itemmm", 1);
                    break;
                default:
                    break;
            }

            ApplicationModel.Coin -= (int)_Price;

            ApplicationModel.RestorePerfab();
            Umeng.GA.Buy(_dataName + "_virtual", 1, _Price);
            ShopManager._check = true;
            ShopManager.Instance.SendMsgWealthChange();


        }
        else
        {
            Debug.Log("xxxx " + ApplicationModel.Coin);
            Debug.Log(PlayerPrefs.GetFloat("gold"));
        }
    }
}
