/*
 * Same shape as the super eye result, except that its result map is keyed by long instead of int.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtyEyeOfAzrael : ActionResult
    {
        public bool eyeOfAzraelFound;
        public Dictionary<long, int> eyeOfAzraelResult;
        public float eyeOfAzraelRemainSec;
    }
}
