using NHibernate.Mapping;
using NHibernate.Tuple;
using NHibernate.Tuple.Entity;

namespace CydeTia.Sessions
{
    // The code handles its dynamic-map entities as Hashtables (List<Hashtable>(), (Hashtable)row, Save(name, new Hashtable)),
    // as NHibernate made them before 5.x; NHibernate 5 makes DynamicComponents and refuses Hashtables. The mappings
    // (catalog hbm files, layer mappings of CydeTia.Mapping.MappingGenerator) name this tuplizer so that the entities are
    // Hashtables again ("$type$" = entity name), and Hashtables built by the code are accepted.
    public class HashtableEntityTuplizer : DynamicMapEntityTuplizer
    {
        public HashtableEntityTuplizer(EntityMetamodel entityMetamodel, PersistentClass mappingInfo)
            : base(entityMetamodel, mappingInfo)
        {
        }

#pragma warning disable 618 // DynamicMapInstantiator: NHibernate's Hashtable instantiator, kept (obsolete) for this use.
        protected override IInstantiator BuildInstantiator(PersistentClass mappingInfo)
        {
            return new DynamicMapInstantiator(mappingInfo);
        }
#pragma warning restore 618
    }
}
