/*
 * Reports the status set of one field, identified by its numeric field type.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FieldStatusNoti
    {
        public int fieldType;

        public FieldStatusSet fieldStatusSet;
    }
}
