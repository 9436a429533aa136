/*
 * Drives the coin store. OpenStore boots, goes to scene 4, sets the live cash, clicks CoinsButton
 * and checks that IAPScene loaded. Clicking a product logs a refused purchase whose last word is
 * the product's SKU, and LastRefusedSku reads it from the newest such line. The first test checks
 * the listing, unchanged cash after a refusal and the back button. The second confirms each
 * product with that SKU and checks its coins are added in order, the purchase consumed, the Cash
 * label updated and the cash saved.
 */
using System.Linq;
using Example;
using OnePF;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class StoreTests
	{
		static Run OpenStore(int cash)
		{
			Run run = new Run();
			run.Reach(4);
			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = cash;
			run.Do("click CoinsButton", "frames 2");
			Assert.Equal("IAPScene", Application.loadedLevelName);
			return run;
		}

		static string LastRefusedSku(Run run)
		{
			string line = Engine.LogLines.Last(l => l.StartsWith("purchaseFailedEvent: "));
			// The SKU is taken as the text after the last space of the newest matching line.
			return line.Substring(line.LastIndexOf(' ') + 1);
		}

		[Fact]
		public void CoinStoreListsProductsAndTheStandInStoreRefusesAPurchase()
		{
			using (Run run = OpenStore(1234))
			{
				string shown = run.Show();
				Assert.Contains("Price: $0.99", shown);
				Assert.Contains("Coins: 200,000", shown);
				Assert.Contains("Cash: 1234", shown);
				Assert.Equal(5, Engine.Objects.Count(g => g.name == "Product(Clone)" && g.transform.parent.name == "Products"));

				run.Do("click Product(Clone)#2", "frames 2");
				Assert.True(run.Logged("hackyhack: buy product with id: 1"));
				Assert.Equal(OpenIABTest.PRODUCT_2_ID, LastRefusedSku(run));
				Assert.Equal(1234, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
				Assert.Contains("Cash: 1234", run.Show());

				run.Do("click BackButton", "frames 1");
				Assert.Equal("WeaponSelection", Application.loadedLevelName);
				run.NoErrors();
			}
		}

		[Fact]
		public void AConfirmedPurchaseOfEachProductIsConsumedAndCreditsItsCoins()
		{
			using (Run run = OpenStore(100))
			{
				int cash = 100;
				for (int i = 0; i < Scenes.CoinPacks.Length; i++)
				{
					run.Do("click Product(Clone)#" + (i + 1), "frames 2");
					string sku = LastRefusedSku(run);
					// Test only: the store confirms the product that was asked for.
					OpenIABEventManager.OnPurchaseSucceeded(new Purchase(sku));
					run.Frames(2);
					cash += Scenes.CoinPacks[i].money;
					Assert.Equal(cash, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
					Assert.True(run.Logged("consumePurchaseSucceededEvent: Purchase " + sku));
				}
				Assert.Equal(cash.ToString(), Engine.Objects.First(g => g.name == "Cash").GetComponent<Text>().text);
				Assert.Equal(cash, new ConfigSaver().parameters.actualTotalCash);
				run.NoErrors();
			}
		}
	}
}
