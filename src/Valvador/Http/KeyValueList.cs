/*
 * Request parameters written as alternating keys and values, e.g. ("productId", id, "signature",
 * sig), turned into the Hashtable that a request body or a socket request carries.
 */
namespace Valvador.Http
{
    using System.Collections;
    using System.Collections.Generic;

    public class KeyValueList
    {
        private readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        public KeyValueList( params object[] keyValues )
        {
            for( int i = 0; i + 1 < keyValues.Length; i += 2 )
                items.Add( new KeyValuePair<string, object>( keyValues[ i ].ToString(), keyValues[ i + 1 ] ) );
        }

        public Hashtable ToHashtable()
        {
            var table = new Hashtable();
            foreach( var item in items )
                table[ item.Key ] = item.Value;
            return table;
        }
    }
}
