/*
 * Decides whether a product config is among the selected ids by comparing its enum name, returning
 * 1 or 0; a null selection list counts every product as included.
 */
using System.Collections.Generic;

namespace BlackSurvival.Model
{
	public static class ProductConfigExtension
	{
		public static int IsUse (this ProductConfig productId, List<string> selectedIds)
		{
			if (selectedIds != null)
			{
				if (selectedIds.Contains(productId.ToString()))
				{
					ArchLogger.Debug ("[ProductConfigExtension] included product = " + productId.ToString());
					return 1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 1;
			}
		}
	}
}
