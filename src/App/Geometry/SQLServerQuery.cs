namespace App.Geometry
{
    // SQL text run by the query services through NHibernate's CreateSQLQuery on a layer's database (PostgreSQL here).
    internal static class SQLServerQuery
    {
        // The foreign keys that point at table {0}, one row per key column, in the columns of SQL Server's sp_fkeys:
        // 0 PKTABLE_QUALIFIER, 1 PKTABLE_OWNER, 2 PKTABLE_NAME, 3 PKCOLUMN_NAME, 4 FKTABLE_QUALIFIER, 5 FKTABLE_OWNER,
        // 6 FKTABLE_NAME, 7 FKCOLUMN_NAME, 8 KEY_SEQ, 9 UPDATE_RULE, 10 DELETE_RULE, 11 FK_NAME, 12 PK_NAME.
        // FeatureQueryService reads the related table from column 6 and its key column from column 7. (CAST, not '::': NHibernate
        // reads ':name' in SQL queries as a named parameter.)
        internal const string GET_ALL_TABLES_FROM_INFORMATION_SCHEMA =
            "SELECT CAST(pk.table_catalog AS text) AS pktable_qualifier, CAST(pk.table_schema AS text) AS pktable_owner, " +
            "CAST(pk.table_name AS text) AS pktable_name, CAST(pkc.column_name AS text) AS pkcolumn_name, " +
            "CAST(fk.table_catalog AS text) AS fktable_qualifier, CAST(fk.table_schema AS text) AS fktable_owner, " +
            "CAST(fk.table_name AS text) AS fktable_name, CAST(fkc.column_name AS text) AS fkcolumn_name, " +
            "CAST(fkc.ordinal_position AS int) AS key_seq, CAST(rc.update_rule AS text) AS update_rule, CAST(rc.delete_rule AS text) AS delete_rule, " +
            "CAST(rc.constraint_name AS text) AS fk_name, CAST(rc.unique_constraint_name AS text) AS pk_name " +
            "FROM information_schema.referential_constraints rc " +
            "JOIN information_schema.table_constraints fk ON fk.constraint_schema = rc.constraint_schema AND fk.constraint_name = rc.constraint_name " +
            "JOIN information_schema.table_constraints pk ON pk.constraint_schema = rc.unique_constraint_schema AND pk.constraint_name = rc.unique_constraint_name " +
            "JOIN information_schema.key_column_usage fkc ON fkc.constraint_schema = rc.constraint_schema AND fkc.constraint_name = rc.constraint_name " +
            "JOIN information_schema.key_column_usage pkc ON pkc.constraint_schema = rc.unique_constraint_schema AND pkc.constraint_name = rc.unique_constraint_name " +
            "AND pkc.ordinal_position = fkc.position_in_unique_constraint " +
            "WHERE lower(pk.table_name) = lower('{0}') " +
            "ORDER BY fk.table_name, fkc.ordinal_position";
    }
}
