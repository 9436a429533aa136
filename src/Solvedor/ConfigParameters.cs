/*
 * Holds the saved progress: total cash plus four lists of 0/1 flags for cars, tracks, weapons and
 * missions. The constructor fills each list with zeros to its fixed size, and ConfigSaver then
 * reads and writes the values in that order.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Solvedor {
	public class ConfigParameters {
		public ConfigParameters(){
			actualTotalCash = 10000;
			
			// List sizes come from BasicDefines and set how many lines ConfigSaver reads and
			// writes.
			for ( int k = 0 ; k < BasicDefines.MAX_SAVED_CARS ; k ++ ) {
				listOfUnlockedCars. Add( 0 ) ;
			}
			for ( int k = 0 ; k < BasicDefines.MAX_SAVED_TRACKS ; k ++ ) {
				listOfUnlockedTracks. Add( 0 ) ;
			}
			for ( int k = 0 ; k < BasicDefines.MAX_SAVED_WEAPONS ; k ++ ) {
				listOfUnlockedWeapons. Add( 0 ) ;
			}
			for ( int k = 0 ; k < BasicDefines.MAX_SAVED_MISSIONS ; k ++ ) {
				listOfDoneMissions. Add( 0 ) ;
			}


		}

		public int actualTotalCash = 10000;
		public List<int> listOfUnlockedCars = new List<int>();
		public List<int> listOfUnlockedTracks = new List<int>();
		public List<int> listOfUnlockedWeapons = new List<int>();
		public List<int> listOfDoneMissions = new List<int>();
	}

}
