/*
 * Pairs a target item id with the list of material targets for it.
 */
using System.Collections.Generic;

public class NavigatorRecipe
{
    public int targetItem;
    public List<NavigatorMaterialTarget> materials;
}
