using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;
using NHibernate.Util;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// Transforms each row of a "ResultSet" query, which isn't a true
/// "Entity", into a Hashtable keyed by alias. Aliases supplied to the
/// constructor take precedence over the aliases passed in by NHibernate.
/// </summary>
[Serializable]
public class HashtableResultTransformer : IResultTransformer
{
    /// <summary>
    /// When set, these replace the aliases NHibernate passes for every row.
    /// </summary>
    string[] aliasOverrides;
    public HashtableResultTransformer()
    {
    }
    public HashtableResultTransformer( string[] aliases )
    {
        this.aliasOverrides = aliases;
    }
    
	#region IResultTransformer Members
    public IList TransformList( IList collection )
    {
        // Each row was already turned into a Hashtable by TransformTuple, so the list is returned
        // unchanged.
        return collection;
    }

    public object TransformTuple( object[] tuple, string[] aliases )
    {
        if ( aliasOverrides != null )
        {
            aliases = aliasOverrides;
        }

        Hashtable result = new Hashtable();
        // The loop runs over the aliases, so there must be no more aliases than tuple values.
        // Extra values are dropped, and a repeated alias keeps the last value.
        for ( int i = 0; i < aliases.Length; i++ )
        {
            result[aliases[i]] = tuple[i];
        }

        return result;
    }
	#endregion
}	// class HashtableResultTransformer
