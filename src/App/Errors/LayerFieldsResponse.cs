/*
 * Holds the reply's four parts in get-only properties, each set once by the constructor. The type
 * parameters let a caller pass any shape for the fields, field types, layer config and connection.
 */
namespace App.Errors
{
    // Admin JSON reply of GET /Field/GetFields/{layerId}: { Fields, FieldTypes, LayerConfig, Connection }.
    public class LayerFieldsResponse<TFields, TFieldTypes, TLayerConfig, TConnection>
    {
        public LayerFieldsResponse(TFields fields, TFieldTypes fieldTypes, TLayerConfig layerConfig, TConnection connection)
        {
            Fields = fields;
            FieldTypes = fieldTypes;
            LayerConfig = layerConfig;
            Connection = connection;
        }

        public TFields Fields { get; }
        public TFieldTypes FieldTypes { get; }
        public TLayerConfig LayerConfig { get; }
        public TConnection Connection { get; }
    }
}
