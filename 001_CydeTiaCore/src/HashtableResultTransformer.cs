/*
 * Turns each query result row into a Hashtable keyed by column alias, with any alias array given
 * at construction replacing the aliases passed in for every row. The static constructor validates
 * the license once, before first use of the type. TransformList hands back the list of transformed
 * rows unchanged.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate.Transform;
using Licensing2;
using System.ComponentModel;

#endregion

[Serializable]
[LicenseProvider(typeof(LicenseKeyProvider))]
public class HashtableResultTransformer : IResultTransformer
{
    #region Fields

    private readonly string[] aliases;

    #endregion

    #region Constructors and Destructors

    static HashtableResultTransformer()
    {
        LicenseManager.Validate(typeof(HashtableResultTransformer));
    }

    public HashtableResultTransformer() {
        RuntimeSupport.EmptyStub.NoOp();
    }

    public HashtableResultTransformer(string[] aliases)
    {
        RuntimeSupport.EmptyStub.NoOp();
        this.aliases = aliases;
    }

    #endregion

    #region Implemented Interfaces

    #region IResultTransformer

    public IList TransformList(IList collection)
    {
        return collection;
    }

    public object TransformTuple(object[] tuple, string[] aliases)
    {
        // A fixed alias array takes precedence, so the tuple needs at least that many elements.
        if (this.aliases != null)
        {
            aliases = this.aliases;
        }

        var result = new Hashtable();

        for (var i = 0; i < aliases.Length; i++)
        {
            // A repeated alias keeps the later column, so aliases {"a","a"} with tuple {1,2} give
            // {a:2}.
            result[aliases[i]] = tuple[i];
        }

        return result;
    }
    #endregion

    #endregion
}
