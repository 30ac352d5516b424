/*
 * Names, by numeric field type, the field whose supply item disappeared.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class DisappearedSupplyItemResult
    {
        public int fieldType;
    }
}
