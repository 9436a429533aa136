// Scene 5, "IAPScene": the coin store. IAPManager makes one button per product from the prefab and
// buys through the kept OpenIABTest.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The store's products: ids 0-4 in the order of the coin pack SKUs, price in dollars, coins.</summary>
		public static readonly Product[] CoinPacks =
		{
			new Product { id = 0, cost = 0.99f, money = 5000 },
			new Product { id = 1, cost = 1.99f, money = 12500 },
			new Product { id = 2, cost = 4.99f, money = 35000 },
			new Product { id = 3, cost = 9.99f, money = 80000 },
			new Product { id = 4, cost = 19.99f, money = 200000 },
		};

		static void BuildIAPScene()
		{
			// The product button: its first Text gets the price, the second the coin amount.
			GameObject product = UIButton("Product", null, null).gameObject;
			UIText("Price", product.transform);
			UIText("Coins", product.transform);

			Transform store = Obj("IAPStore").transform;
			Transform products = Obj("Products", store).transform;
			Text cash = UIText("Cash", store);
			IAPManager manager = Add<IAPManager>(store.gameObject, m =>
			{
				m.productPrefab = Prefab(product);
				m.productParent = products;
				m.cashText = cash;
				foreach (Product p in CoinPacks)
				{
					m.productList.Add(new Product { id = p.id, cost = p.cost, money = p.money });
				}
			});
			UIButton("BackButton", store, manager.Back);
		}
	}
}
