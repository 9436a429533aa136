/*
 * Builds the coin store screen and credits purchases. Start makes one button per productList
 * entry, labels it with price and coin amount, and shows the saved cash. A click passes the
 * button's list index to BuyProduct, which asks the purchase handler for the matching store
 * product. RewardProduct later credits coins and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Solvedor;


[System.Serializable]
public class Product
{
	public int id;
	public	float cost;
	public int money;
}

public class IAPManager : MonoBehaviour
{
	public GameObject productPrefab;
	public Transform productParent;
	public Text cashText;
	public static IAPManager instance;
	public  List<Product> productList = new List<Product>();
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		for (int i = 0; i < productList.Count; i++) 
		{
			GameObject temp = Instantiate(productPrefab) as GameObject;
			temp.transform.SetParent(productParent,false);
			// Copies the loop index so each lambda captures its own value. Capturing i directly
			// would make every button pass productList.Count.
			int tempIndex = i;
			temp.GetComponent<Button>().onClick.AddListener(()=>BuyProduct(tempIndex));
			// The prefab's first Text child gets the price and the second the coin amount. For
			// example, money 12500 shows as 12,500 in an English culture.
			temp.GetComponentsInChildren<Text>()[0].text = "$" + productList[i].cost.ToString();
			temp.GetComponentsInChildren<Text>()[1].text = string.Format("{0:n0}",productList[i].money);
		}

		cashText.text = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString ();
	}

	public void BuyProduct(int id)
	{
		Debug.Log ("hackyhack: buy product with id: " + id);
		// Indexes 0 to 4 map to five store products. Any other index starts no purchase.
		if (id == 0) 
		{
			OpenIABTest.instance.mPurchaseProduct (OpenIABTest.PRODUCT_1_ID);
		} 
		else if (id == 1) 
		{
			OpenIABTest.instance.mPurchaseProduct (OpenIABTest.PRODUCT_2_ID);
		} 
		else if (id == 2) 
		{
			OpenIABTest.instance.mPurchaseProduct (OpenIABTest.PRODUCT_3_ID);
		}	
		else if (id == 3) 
		{
			OpenIABTest.instance.mPurchaseProduct (OpenIABTest.PRODUCT_4_ID);
		}
		else if (id == 4) 
		{
			OpenIABTest.instance.mPurchaseProduct (OpenIABTest.PRODUCT_5_ID);
		}
	}

	public void RewardProduct(int id)
	{
		for (int i = 0; i < productList.Count; i++) 
		{
			// Matches on the Product id field, not the list position. Each matching entry adds its
			// coins, so when none match nothing is added, but the total is still saved.
			if (id == productList [i].id) 
			{
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += productList [i].money;
			}
			cashText.text=ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString ();
		}

		ConfigSaver.CONFIG_SAVER.SaveConfig ();
	}

	public void Back()
	{
		SceneManager.LoadScene ("WeaponSelection");
	}
}
