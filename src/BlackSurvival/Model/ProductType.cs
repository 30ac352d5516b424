/*
 * Lists the kinds of shop product, numbered 1 to 15 without gaps. GOLD and GEM share their values
 * with GoodsType, but CHARACTER is 7 here and 4 there, so the two enums do not cast by meaning.
 */
namespace BlackSurvival.Model
{
    
    public enum ProductType
    {
        NONE = 0,
        GOLD = 1,
        GEM = 2,
        GOLD_BOOSTER = 3,
        LEAGUE_RANK_BOOSTER = 4,
        CHARACTER_SKIN = 5,
        ROULETTE = 6,
        CHARACTER = 7,
        CHARACTER_ENHANCE = 8,
        CHARACTER_RECOVER = 9,
        SUPPLY_BOX = 10,
        INVENTORY_EXTENDER = 11,
        NICKNAME = 12,
        REVIVE = 13,
        OBSERVER = 14,
        POTENTIAL_SKILL = 15,
    }
}
