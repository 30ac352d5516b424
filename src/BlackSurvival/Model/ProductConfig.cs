/*
 * Gives identifiers for shop product configurations, grouped by name prefix. Values run without
 * gaps from 1 to 21 and from 32 to 37, with one separate value at 100.
 */
namespace BlackSurvival.Model
{
    
    public enum ProductConfig
    {
        NONE = 0,

        GDGM001 = 1,
        GDGM002 = 2,
        GDGM003 = 3,
        GDGM004 = 4,
    
        GMIP001 = 5,
        GMIP002 = 6,
        GMIP003 = 7,
        GMIP004 = 8,
        GMIP005 = 9,
        GMIP006 = 10,
        
        GBGM001 = 11,
        GBGM002 = 12,
        GBGM003 = 13,
        GBGM004 = 14,
        
        EBGM001 = 15,
        EBGM002 = 16,
        EBGM003 = 17,
        EBGM004 = 18,
    
        RLBP001 = 19,
        RLBP002 = 20,
        
        SBGM001 = 21,
        /// <summary>
        /// Values jump from 21 to 32 here, so 22 to 31 have no name, and casting them gives unnamed
        /// values.
        /// </summary>
        SBGM002 = 32,
        SBGM003 = 33,
        SBGD001 = 34,

        IEGD001 = 35,
        NCGM001 = 36,

        RVIP001 = 37,

        /// <summary>
        /// This value stands apart at 100, well after the run that ends at 37.
        /// </summary>
        OBSE001 = 100,
    }
}
