/*
 * Checks that ConfigSaver keeps progress in its save file, with no scene loaded. A new saver on an
 * empty save folder starts at 10000 cash and writes it at once as the file's first line. Changed
 * cash and list entries are saved, and a second saver reads them back. Entries the test never
 * touched keep their defaults: car 0, track 0 and weapon slots 0 and 1 unlocked, car 1 locked.
 */
using System.IO;
using Solvedor;
using Xunit;

namespace Tests
{
	public class SavedProgressTests
	{
		[Fact]
		public void ConfigSaverWritesAndReadsBackCashAndLists()
		{
			using (Run run = new Run(load: false))
			{
				// A new player's empty save starts with the 10000 starting cash, written back at once.
				ConfigSaver saver = new ConfigSaver();
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "SACC_Config_0009.txt");
				Assert.Equal(10000, saver.parameters.actualTotalCash);
				Assert.Equal("10000", File.ReadAllLines(file)[0]);
				saver.parameters.actualTotalCash = 1234;
				saver.parameters.listOfUnlockedCars[2] = 1;
				saver.parameters.listOfDoneMissions[3] = 1;
				saver.SaveConfig();
				Assert.Equal("1234", File.ReadAllLines(file)[0]);

				ConfigSaver again = new ConfigSaver();
				Assert.Equal(1234, again.parameters.actualTotalCash);
				Assert.Equal(1, again.parameters.listOfUnlockedCars[2]);
				Assert.Equal(1, again.parameters.listOfDoneMissions[3]);
				Assert.Equal(0, again.parameters.listOfUnlockedCars[1]);
				Assert.Equal(1, again.parameters.listOfUnlockedCars[0]);
				Assert.Equal(1, again.parameters.listOfUnlockedTracks[0]);
				Assert.Equal(1, again.parameters.listOfUnlockedWeapons[0]);
				Assert.Equal(1, again.parameters.listOfUnlockedWeapons[1]);
			}
		}
	}
}
