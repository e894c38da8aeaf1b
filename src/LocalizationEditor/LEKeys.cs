/*
 * Collects localization keys as public static string fields of LEKeys, each holding the text of
 * its own field name, for code that names a localized entry.
 */
namespace LocalizationEditor
{
	// Localization key list accessor
	public class LEKeys
	{
		public static string outOfAmmo = "outOfAmmo";
		public static string collectsnow = "collectsnow";
		public static string lowammo = "lowammo";
		public static string petLevel = "petLevel";
		public static string cooldown = "cooldown";
		public static string petName = "petName";
		public static string petBreed = "petBreed";
		/// <summary>
		/// petBreed is a key of its own; the nine breed keys, petBreedMixed through petBreedTurtle,
		/// follow it.
		/// </summary>
		public static string petBreedMixed = "petBreedMixed";
		public static string petBreedLabrador = "petBreedLabrador";
		public static string petBreedHuskey = "petBreedHuskey";
		public static string petBreedPig = "petBreedPig";
		public static string petBreedBeagle = "petBreedBeagle";
		public static string petBreedShortHair = "petBreedShortHair";
		public static string petBreedTabbyCat = "petBreedTabbyCat";
		public static string petBreedPoodle = "petBreedPoodle";
		public static string petBreedTurtle = "petBreedTurtle";
		public static string highscore = "highscore";
		public static string level2Unlock = "level2Unlock";
		public static string level3Unlock = "level3Unlock";
		public static string common = "common";
		public static string rare = "rare";
	}
}
