/*
 * Forwards UI button and axis events to CrossPlatformInputManager under the configured Name. On
 * press, some names also do extra work: the two game buttons call MoreGames, the rate button calls
 * RateMe, the ad button opens a link, and the close button deactivates obj.
 */
using System;
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public class ButtonHandler : MonoBehaviour
	{
        public string Name;
        public GameObject obj;
        void Awake ()
        {
	
        }


        void Start ()
        {
		
        }

        void OnEnable()
        {
        }


        public void SetDownState ()
        {
            // The virtual button is always set down first, whatever the name. The separate
            // case-sensitive checks below can match at most one name.
            CrossPlatformInputManager.SetButtonDown(Name);
            if(Name.Equals("Game1Button"))
            {
				Config.instance.MoreGames();
            }
            if (Name.Equals("Game2Button"))
            {
				Config.instance.MoreGames();
            }

            if (Name.Equals("RateUsButton"))
            {
				Config.instance.RateMe();
            }
            if (Name.Equals("ADS"))
            {
                Application.OpenURL("http://api.greedygame.com/v1.6/YOUR_GREEDYGAME_APP_ID/link?url=YOUR_AD_CLICK_URL");
            }
            if (Name.Equals("CLOSEAD"))
            {
                // obj must be assigned for a CLOSEAD button, or this call throws.
                obj.SetActive(false);
            }
        }


        public void SetUpState ()
        {
            CrossPlatformInputManager.SetButtonUp(Name);
        }


        public void SetAxisPositiveState ()
        {
            CrossPlatformInputManager.SetAxisPositive(Name);
        }


        public void SetAxisNeutralState ()
        {
            CrossPlatformInputManager.SetAxisZero(Name);
        }


        public void SetAxisNegativeState ()
        {
            CrossPlatformInputManager.SetAxisNegative(Name);
        }
        public void Update()
        {

        }
    }

}
