/*
 * Reports a veteran grade reached for one numeric weapon type.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class VeteranNoti
    {
        public int weaponType;
        public int veteranGrade;
    }
}
