/*
 * Reads and updates per-layer field metadata stored as Hashtable rows through the current
 * NHibernate session, turning each row into a Field whose JSON domain text is decoded into a
 * dynamic Domain object. Queries skip rows whose IsDeleted is not 0. Updating a layer first checks
 * that exactly one incoming field is flagged IsDisplay and that it is included, then copies the
 * editable columns onto the stored rows, pushes the included fields to the service layer, and
 * regenerates the layer's mapping when any field's inclusion flag changed.
 */
using App.Errors;
using App.Mapping;
using CydeTia.Configs;
using CydeTia.Mapping;
using CydeTia.Models.AdminViewModels;
using CydeTia.Publishing;
using CydeTia.Sessions;
using NHibernate.Criterion;
using PreferenceFactories;
using ServiceLayerManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Helpers;

namespace FieldAdmin
{
    internal class FieldManager
    {
        private PreferencesFactory preferencesFactory = new PreferencesFactory();
        private ObjectMapper objectMapper = new ObjectMapper();
        private Field field = new Field();


        /// <summary>
        /// 获得本地数据库中图层中的字段属性
        /// </summary>
        /// <param name="isDisplayOnly">为true时，sql语句中会增加限制条件，只查询IsIncluded为true的字段属性</param>
        /// <returns></returns>
        internal List<Field> LoadFields(bool isDisplayOnly = false)
        {
            //创建查询字段属性的NHibernate.ICriteria对象
            var criteria = SessionHelper.CurrentSession().CreateCriteria("Field").Add(Restrictions.Eq(nameof(Field.IsDeleted), 0));

            // When true, only fields with IsIncluded set are returned.
            if (isDisplayOnly)
            {
                //增加限制条件，只查询IsIncluded为true的字段属性
                criteria.Add(Restrictions.Eq(nameof(Field.IsIncluded), true));
            }

            var fieldHashtables = criteria.List<Hashtable>().ToList();

            return ConvertToDomain(fieldHashtables);
        }

        private static void ConvertJsonDomainToDomain(Field field)
        {
            if (field.JsonDomain != null)
            {
                // A null JsonDomain becomes an empty anonymous object instead of null, so every
                // Field leaving this class has a non-null Domain.
                field.Domain = Json.Decode(field.JsonDomain);
            }
            else
            {
                field.Domain = new { };
            }
        }

        internal List<Field> SaveFields(List<Field> fields)
        {
            // Each field is saved and given its generated Id before one flush commits the whole
            // batch; the same list is returned with Ids filled in.
            foreach (var field in fields)
            {
                var fieldHashtable = this.objectMapper.ToHashtable<Field>(field);
                SessionHelper.CurrentSession().Save(nameof(Field), fieldHashtable);
                field.Id = (int)fieldHashtable["Id"];
            }

            SessionHelper.CurrentSession().Flush();

            return fields;
        }

        /// <summary>
        /// 根据图层Id查询字段属性
        /// </summary>
        /// <param name="layerId">图层Id</param>
        /// <returns></returns>
        internal List<Field> GetFieldsByLayerId(int layerId)
        {
            var fieldHashtables = SessionHelper.CurrentSession().CreateCriteria("Field").Add(Restrictions.Eq("IsDeleted", 0)).Add(Restrictions.Eq("LayerId", layerId)).List<Hashtable>().ToList();

            return ConvertToDomain(fieldHashtables);
        }

        private List<Field> ConvertToDomain(List<Hashtable> fieldHashtables)
        {
            var fields = new List<Field>();

            foreach (var fieldHashtable in fieldHashtables)
            {
                // Shared by both loaders and by UpdateLayerFields, so each Field they produce has
                // Domain decoded from JsonDomain.
                var field = this.objectMapper.FromHashtable<Field>(fieldHashtable);
                ConvertJsonDomainToDomain(field);
                fields.Add(field);
            }

            return fields;
        }

        /// <summary>
        /// 更新图层属性
        /// </summary>
        /// <param name="fields">图层属性</param>
        /// <param name="layerId">图层Id</param>
        /// <returns></returns>
        internal List<Field> UpdateLayerFields(List<Field> fields, int layerId)
        {
            ValidateUpdateference(fields);

            // Loads the stored rows for the layer; a layer with no undeleted fields is rejected.
            var entityList = SessionHelper.CurrentSession().CreateCriteria("Field").Add(Restrictions.Eq("LayerId", layerId)).Add(Restrictions.Eq("IsDeleted", 0)).List();

            if (entityList.Count == 0)
            {
                throw new UnsupportedServerException("查找图层属性不存在。");
            }

            bool isChanged = false;
            var includedFieldHashtables = new List<Hashtable>();

            foreach (Hashtable fieldHashtable in entityList)
            {
                bool isIncluded = (bool)fieldHashtable["IsIncluded"];
                bool isDisplay = (bool)fieldHashtable["IsDisplay"];
                int id = (int)fieldHashtable["Id"];

                // Single throws unless exactly one incoming field has this stored row's Id, so the
                // caller must send every stored field of the layer once; incoming fields with
                // other Ids are ignored.
                var field = fields.Single(f => f.Id == id);

                fieldHashtable["Alia"] = field.Alia;
                fieldHashtable["IsIncluded"] = field.IsIncluded;
                fieldHashtable["IsEditable"] = field.IsEditable;
                fieldHashtable["IsDisplay"] = field.IsDisplay;
                fieldHashtable["JsonDomain"] = field.JsonDomain;

                SessionHelper.CurrentSession().Save(nameof(Field), fieldHashtable);

                // Only a change of IsIncluded triggers mapping regeneration below; edits to alias,
                // editability, display flag or domain do not.
                if (isIncluded != field.IsIncluded)
                {
                    isChanged = true;
                }

                if (field.IsIncluded)
                {
                    includedFieldHashtables.Add(fieldHashtable);
                }
            }

            SessionHelper.CurrentSession().Flush();

            // The included rows carry the values just written, so the service layer receives the
            // updated field list.
            var includedFields = ConvertToDomain(includedFieldHashtables);

            ServiceLayerHelpers.SetLayerFields(layerId, includedFields);

            if (isChanged)
            {
                // Rebuilds the table description from the layer configuration and regenerates the
                // mapping for the layer's service, then closes the session.
                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);

                NMG.Core.Domain.Table table = ServiceMapper.BuildTable(layerConfig);

                var generator = new MappingGenerator(this.preferencesFactory.CreatePreferences("", table), table);

                string message;
                generator.Generate(layerConfig.ServiceId, out message, true, true, false, null, true);

                SessionHelper.CloseSession();
            }

            // The returned fields are the caller's own objects, with Domain decoded from their
            // JsonDomain.
            foreach (var field in fields)
            {
                ConvertJsonDomainToDomain(field);
            }

            return fields;
        }

        private static void ValidateUpdateference(List<Field> fields)
        {
            // IsDisplay flags true, false, true give two matches and throw; false, false give none
            // and throw; a single true on a field whose IsIncluded is false also throws.
            var OIDFields = fields.Where(f => f.IsDisplay == true).ToList();

            //约定，必须有一个要素类属性是当作主键字段的
            if (OIDFields.Count == 0)
            {
                throw new UnsupportedServerException("要素类属性没有主键。");
            }
            //如果OIDFields.Count > 1则是查找到不止一个主键字段，说明显示出错
            else if (OIDFields.Count > 1)
            {
                throw new UnsupportedServerException("找到不止一个的要素类属性主键。");
            }
            else if (!OIDFields[0].IsIncluded)
            {
                throw new UnsupportedServerException("不能取消选中要素类属性的主键字段。");
            }
        }
    }
}
