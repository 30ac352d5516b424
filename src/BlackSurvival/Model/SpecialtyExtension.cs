/*
 * Looks up the game database record for a specialty, returning null for NONE without querying the
 * database.
 */

namespace BlackSurvival.Model
{
	public static class SpecialtyExtension
	{
		public static SpecialtyData data (this Specialty specialty)
		{
			if (specialty == Specialty.NONE)
			{
				return null;
			}
			return GameDB.specialty.Find(specialty);
		}
	}
}
