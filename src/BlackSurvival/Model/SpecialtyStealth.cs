/*
 * An action result carrying the time stealth expires, as a float.
 */
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtyStealth : ActionResult
    {
        public float stealthExpireAt;
    }
}
