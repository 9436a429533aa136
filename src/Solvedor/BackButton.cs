/*
 * Handles a back button click: moves to level 1 through the scene connector and asks for an
 * interstitial ad.
 */
using UnityEngine;
namespace Solvedor {
	public class BackButton : MonoBehaviour
	{
		public void OnClick(){
			if ( SceneConnector.SCENE_CONNECTOR ) { 
				SceneConnector.SCENE_CONNECTOR.GoToLevel( 1 , 1.0f );
				AdsSettings.showInterstitialCombination();
			}
			else {
				print("ERROR -> SceneConnector not defined");
			}
		}
	}
}
