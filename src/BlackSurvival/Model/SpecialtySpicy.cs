/*
 * An action result whose only field, also named stealthExpireAt, is a float.
 */
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtySpicy : ActionResult
    {
        public float stealthExpireAt;
    }
}
