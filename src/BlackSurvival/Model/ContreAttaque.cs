/*
 * An action result carrying expiry and remaining seconds, both as floats.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class ContreAttaque : ActionResult
    {
        public float ContreAttaqueExpiredSec;
        public float ContreAttaqueRemainSec;
    }
}
