/*
 * Persists across scene loads as the single scene switcher. GoToLevel shows the loading
 * background, records the target scene and starts a short frame countdown, after which Update
 * loads that scene. While no load is pending, Update reads menu buttons and counts down the
 * loading time. Once that reaches zero, the background fades out by twice the frame time per frame
 * and is hidden when fully faded.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class SceneConnector : MonoBehaviour 
	{
		public static SceneConnector SCENE_CONNECTOR;
		public static float maxTimeScale = 1.0f;
		public static float timeScaleLimiterCounter = 0;

		public int previousLevel = 0;
		
		private int counterBeforeLoad = 0;
		private int actualLevel = 0;
	
		public CartoonImage2D LoadingBG;

		private float counterBeforeRemovingLoadingScreen = 2; 

		public ConfigSaver config;

		private GameObject ads;

		void Start()
		{
			DontDestroyOnLoad(this.transform.gameObject);
			SCENE_CONNECTOR = this;
			// Requests 1024 by 576 in full screen, the height coming from the 16:9 ratio.
			int res = 1024;
			float aspectRatio = 16.0f / 9.0f;
			Screen.SetResolution(res,(int) (res/aspectRatio),true);
			ConfigSaver.LoadIfNotExists();
			
			
			this.LoadingBG = BasicFunctions.GetTransformInChildsByName(this.transform, "LoadingBG").GetComponent<CartoonImage2D>();
			GoToLevel (1, 2);
		}

		public void GoToLevel(int level, float loadingTime)
		{
			this.counterBeforeRemovingLoadingScreen = loadingTime;
			// A positive loading time shows the background fully opaque; zero skips it, as the
			// BackToMenu button does.
			if ( this.counterBeforeRemovingLoadingScreen > 0)
			{
				this.LoadingBG.SetFading(1f);
			}
			else
			{
				this.LoadingBG.SetFading(0f);
			}
			this.previousLevel = actualLevel;
			this.actualLevel = level;
			// The load happens on the fourth following Update, not in this call.
			counterBeforeLoad = 4;
			GameConfigurationExtended.PAUSE_MODE = false;
		}

		public void ReloadLevel()
		{
			GoToLevel (actualLevel, 2f);
		}

		private void HandleBasics()
		{
			if ( CrossPlatformInputManager.GetButtonDown("ReloadScene") )
			{
				this.ReloadLevel();
			}
		}

		void Update ()
		{
			
			DontDestroyOnLoad(this.transform.gameObject);

			if ( this.counterBeforeLoad > 0 )
			{
				this.counterBeforeLoad --;
				if ( this.counterBeforeLoad <= 0 )
				{
					this.counterBeforeLoad = 0;
					Application.LoadLevel(actualLevel);
				}
			}
			else //menu
			{
				
				this.HandleBasics();
					
				if ( CrossPlatformInputManager.GetButtonUp("PlayButton") )
				{
					GoToLevel(4, 1f);
				}

				else if ( CrossPlatformInputManager.GetButtonUp("HowToPlayButton") )
				{
					Debug.Log ( "Calling Offerwall");
				}

				else if ( CrossPlatformInputManager.GetButtonUp("ExitButton") )
				{
					Application.Quit();
				}
				
			
				else if ( CrossPlatformInputManager.GetButtonUp("RateUsButton") )
				{
				}
				else if ( CrossPlatformInputManager.GetButtonUp("Game1Button") )
				{
				}
				else if ( CrossPlatformInputManager.GetButtonUp("Game2Button") )
				{
				}
				else if ( CrossPlatformInputManager.GetButtonUp("BackToMenu") )
				{
					GoToLevel(1, 0);
				}
				
				this.GetComponent<AudioSource>().loop = true;
				// Menu music plays in every scene except scene 3.
				this.GetComponent<AudioSource>().enabled = this.actualLevel != 3;
				
				
				
				this.counterBeforeRemovingLoadingScreen -= Time.deltaTime;
				
			}
			
			this.LoadingBG.gameObject.SetActive(this.LoadingBG.GetFading() > 0f);

			// The countdown is clamped at zero, so fading continues each frame until GetFading
			// reaches zero and the background is deactivated.
			if ( this.counterBeforeRemovingLoadingScreen <= 0)
			{
				this.counterBeforeRemovingLoadingScreen = 0;
				this.LoadingBG.DecreaseFading(2 * Time.deltaTime );
			}
		}
	
	}
}
