namespace App.Geometry
{
    // SQL text run by the query services through NHibernate's CreateSQLQuery on a layer's database (PostgreSQL here).
    internal static class SQLServerQuery
    {
        // The foreign keys that point at table {0}, one row per key column, in the columns of SQL Server's sp_fkeys:
        // 0 PKTABLE_QUALIFIER, 1 PKTABLE_OWNER, 2 PKTABLE_NAME, 3 PKCOLUMN_NAME, 4 FKTABLE_QUALIFIER, 5 FKTABLE_OWNER,
        // 6 FKTABLE_NAME, 7 FKCOLUMN_NAME, 8 KEY_SEQ, 9 UPDATE_RULE, 10 DELETE_RULE, 11 FK_NAME, 12 PK_NAME.
        // FeatureQueryService reads the related table from column 6 and its key column from column 7.
        internal const string GET_ALL_TABLES_FROM_INFORMATION_SCHEMA =
            "SELECT pk.table_catalog::text AS pktable_qualifier, pk.table_schema::text AS pktable_owner, " +
            "pk.table_name::text AS pktable_name, pkc.column_name::text AS pkcolumn_name, " +
            "fk.table_catalog::text AS fktable_qualifier, fk.table_schema::text AS fktable_owner, " +
            "fk.table_name::text AS fktable_name, fkc.column_name::text AS fkcolumn_name, " +
            "fkc.ordinal_position::int AS key_seq, rc.update_rule::text AS update_rule, rc.delete_rule::text AS delete_rule, " +
            "rc.constraint_name::text AS fk_name, rc.unique_constraint_name::text AS pk_name " +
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
