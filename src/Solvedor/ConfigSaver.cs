/*
 * Loads and saves the progress settings as a plain text file with one integer per line. The
 * constructor publishes itself as the shared instance, builds default parameters and then reads
 * the file. Reading overwrites each default in order (cash, then cars, tracks, weapons and
 * missions), forces a few starting items unlocked and writes the result straight back.
 */
using System;
using UnityEngine;
using System.IO;
namespace Solvedor {
	public class ConfigSaver {
		public static ConfigSaver CONFIG_SAVER = null;
		public ConfigParameters parameters;

		public ConfigSaver(){
			CONFIG_SAVER = this;
			parameters = new ConfigParameters();
			ReadConfig();
		}

		public static void LoadIfNotExists(){
			// Later calls keep the first instance, so screens can call this at every Start without
			// reloading the file.
			if ( CONFIG_SAVER == null ) { CONFIG_SAVER = new ConfigSaver(); }
		}

		string GetConfigFilePath(){
			string isoFileName = "SACC_Config_0009.txt";
			string isoPathDir = Application.dataPath + "/GarteVia/SACC/Config/";
			string path = isoPathDir + isoFileName;
			// This overrides the path above: the file sits in the persistent data folder.
			path = Path.Combine(Application.persistentDataPath, isoFileName);
			// Both reading and saving go through here, so the file is always created before any
			// StreamReader opens it.
			CreateFileIfNotExists(path);
			return path;
		}

		void CreateFileIfNotExists( string filePath ){
			// Any exception on opening or reading, not only a missing file, makes it write an
			// empty file at that path.
			try{
				StreamReader sr = new StreamReader(filePath);
				sr.Read();
				sr.Close();
			}
			catch ( Exception ){
				Debug.Log("Create file in " + filePath ) ;
				StreamWriter sw = new StreamWriter(filePath);
				sw.Close();
			}
		}

		/// <summary>
		/// A missing or unreadable line gives def.
		/// </summary>
		int ReadParameter( StreamReader reader , int def ){
			try {
				string actualParameter = reader.ReadLine();
				int returnValue = 0;
				return int.TryParse( actualParameter , out returnValue) ? returnValue : def;
			}
			catch ( Exception ) {
				return def;
			}
		}


		public void ReadConfig(){
			StreamReader sr = new StreamReader(GetConfigFilePath());
			// An empty or short file leaves the defaults in place, for example cash stays 10000
			// and all flags stay 0.
			parameters.actualTotalCash = ReadParameter(sr , parameters.actualTotalCash);

			for ( int k = 0 ; k < parameters.listOfUnlockedCars.Count ; k++ )
			{
				parameters.listOfUnlockedCars[k] = ReadParameter(sr , 0 );
			}
			for ( int k = 0 ; k < parameters.listOfUnlockedTracks.Count ; k++ )
			{
				parameters.listOfUnlockedTracks[k] = ReadParameter(sr , 0 );
			}
			for ( int k = 0 ; k < parameters.listOfUnlockedWeapons.Count ; k++ )
			{
				parameters.listOfUnlockedWeapons[k] = ReadParameter(sr , 0 );
			}
			for ( int k = 0 ; k < parameters.listOfDoneMissions.Count ; k++ )
			{
				parameters.listOfDoneMissions[k] = ReadParameter(sr , 0 );
			}

			sr.Close();

			// The first car, the first track and the first two weapons are always unlocked, so
			// each saved list must hold at least that many entries.
			parameters.listOfUnlockedCars[0] = 1;
			parameters.listOfUnlockedTracks[0] = 1;
			parameters.listOfUnlockedWeapons[0] = 1;
			parameters.listOfUnlockedWeapons[1] = 1;
			
			// Writing the file back straight away fills a new empty file with every value.
			SaveConfig();
		}		

		public void SaveConfig(){
			try{
				StreamWriter sw = new StreamWriter(GetConfigFilePath());
				// The write order must match the read order in ReadConfig, or values would load
				// into the wrong fields.
				sw.WriteLine( parameters.actualTotalCash ) ;

				for ( int k = 0 ; k < parameters.listOfUnlockedCars.Count ; k++ )
				{
					sw.WriteLine( parameters.listOfUnlockedCars[k] );
				}
				for ( int k = 0 ; k < parameters.listOfUnlockedTracks.Count ; k++ )
				{
					sw.WriteLine(  parameters.listOfUnlockedTracks[k] );
				}
				for ( int k = 0 ; k < parameters.listOfUnlockedWeapons.Count ; k++ )
				{
					sw.WriteLine(  parameters.listOfUnlockedWeapons[k] );
				}
				for ( int k = 0 ; k < parameters.listOfDoneMissions.Count ; k++ )
				{
					sw.WriteLine( parameters.listOfDoneMissions[k]  );
				}
				sw.Close();

			}
			catch (Exception e ) { Debug.Log( "NOTE: something is wrong when ReadConfig -> " + e ) ;  }
		}
	}

}
