/*
 * An action result saying whether the super eye found anything, with an int-to-int result map and
 * the seconds remaining.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SpecialtySuperEye : ActionResult
    {
        public bool superEyeFound;
        public Dictionary<int, int> superEyeResult;
        public float superEyeRemainSec;
    }
}
