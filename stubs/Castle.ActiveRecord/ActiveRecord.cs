// Stand-in for Castle ActiveRecord, which no package registry serves: only the members that the
// programs call, written from their callers. The attributes become NHibernate hbm XML, and
// NHibernate does the work: mapping, schema and SQL.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Castle.ActiveRecord.Framework;
using NHibernate;
using NHibernate.Tool.hbm2ddl;

namespace Castle.ActiveRecord
{
    public class ActiveRecordBase
    {
        /// <summary>
        /// Each call opens its own session and transaction and commits at once; this stub has no
        /// SessionScope for several calls to share one session, as Castle ActiveRecord has.
        /// </summary>
        public void Save() { ActiveRecordStarter.Execute(session => session.SaveOrUpdate(this)); }
    }

    public class ActiveRecordBase<T> : ActiveRecordBase
    {
        public void Create() { ActiveRecordStarter.Execute(session => session.Save(this)); }
    }

    public static class ActiveRecordStarter
    {
        static readonly XNamespace Hbm = "urn:nhibernate-mapping-2.2";
        static NHibernate.Cfg.Configuration configuration;
        static ISessionFactory sessionFactory;

        // maps every [ActiveRecord] class of the assembly; a subclass goes inside its parent's mapping
        public static void Initialize(Assembly assembly, IConfigurationSource source)
        {
            var mapping = new XElement(Hbm + "hibernate-mapping", new XAttribute("assembly", assembly.GetName().Name),
                new XAttribute("default-lazy", "false"),
                assembly.GetTypes().Where(t => IsRecord(t) && !IsRecord(t.BaseType)).Select(t => MapClass(t, null)));
            configuration = new NHibernate.Cfg.Configuration().SetProperties(source.Properties).AddXml(mapping.ToString());
            sessionFactory = configuration.BuildSessionFactory();
        }

        public static void DropSchema() { new SchemaExport(configuration).Drop(false, true); }

        public static void CreateSchema() { new SchemaExport(configuration).Create(false, true); }

        internal static void Execute(Action<ISession> action)
        {
            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                action(session);
                transaction.Commit();
            }
        }

        static bool IsRecord(Type type) { return type != null && type.IsDefined(typeof(ActiveRecordAttribute), false); }

        // a subclass with a DiscriminatorValue shares its parent's table; any other has its own, joined on the key
        static XElement MapClass(Type type, string parentKey)
        {
            var record = type.GetCustomAttribute<ActiveRecordAttribute>(false);
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            var key = properties.FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute)) || p.IsDefined(typeof(JoinedKeyAttribute)))?.Name ?? parentKey;
            // The kind of subclass follows only from DiscriminatorValue, and JoinedBase is never
            // read, whereas Castle ActiveRecord marks the root of a joined hierarchy with
            // JoinedBase.
            var kind = !IsRecord(type.BaseType) ? "class" : record.DiscriminatorValue != null ? "subclass" : "joined-subclass";
            return new XElement(Hbm + kind, new XAttribute("name", type.FullName),
                Attribute("table", kind == "subclass" ? null : type.Name),
                Attribute("discriminator-value", record.DiscriminatorValue),
                kind == "joined-subclass" ? new XElement(Hbm + "key", new XAttribute("column", key)) : null,
                properties.Select(MapKey),
                record.DiscriminatorColumn == null ? null : new XElement(Hbm + "discriminator",
                    new XAttribute("column", record.DiscriminatorColumn), Attribute("type", record.DiscriminatorType)),
                properties.Select(MapProperty),
                type.Assembly.GetTypes().Where(t => t.BaseType == type && IsRecord(t)).Select(t => MapClass(t, key)));
        }

        static XElement MapKey(PropertyInfo property)
        {
            if (property.IsDefined(typeof(PrimaryKeyAttribute)))
                return new XElement(Hbm + "id", new XAttribute("name", property.Name),
                    new XElement(Hbm + "generator", new XAttribute("class", "native")));
            if (property.IsDefined(typeof(CompositeKeyAttribute)))
                return new XElement(Hbm + "composite-id", new XAttribute("name", property.Name),
                    new XAttribute("class", property.PropertyType.FullName),
                    property.PropertyType.GetProperties().Where(p => p.IsDefined(typeof(KeyPropertyAttribute)))
                        .Select(p => new XElement(Hbm + "key-property", new XAttribute("name", p.Name))));
            return null;
        }

        static XElement MapProperty(PropertyInfo property)
        {
            var name = new XAttribute("name", property.Name);
            if (property.IsDefined(typeof(PropertyAttribute)))
                return new XElement(Hbm + "property", name);
            if (property.IsDefined(typeof(NestedAttribute)))
                return new XElement(Hbm + "component", name, property.PropertyType.GetProperties().Select(MapProperty));
            var belongsTo = property.GetCustomAttribute<BelongsToAttribute>();
            if (belongsTo != null)
                return new XElement(Hbm + "many-to-one", name, new XAttribute("column", belongsTo.Column));
            var hasMany = property.GetCustomAttribute<HasManyAttribute>();
            if (hasMany == null)
                return null;
            var other = new XAttribute("class", hasMany.MapType.FullName);
            return new XElement(Hbm + "bag", name, Attribute("table", hasMany.Table),
                Attribute("cascade", hasMany.Cascade switch
                {
                    ManyRelationCascadeEnum.All => "all",
                    ManyRelationCascadeEnum.AllDeleteOrphan => "all-delete-orphan",
                    ManyRelationCascadeEnum.SaveUpdate => "save-update",
                    _ => null
                }),
                new XElement(Hbm + "key", new XAttribute("column", hasMany.ColumnKey)),
                hasMany is HasAndBelongsToManyAttribute habtm
                    ? new XElement(Hbm + "many-to-many", other, new XAttribute("column", habtm.ColumnRef))
                    : new XElement(Hbm + "one-to-many", other));
        }

        static XAttribute Attribute(string name, string value) { return value == null ? null : new XAttribute(name, value); }
    }
}

namespace Castle.ActiveRecord.Framework
{
    public interface IConfigurationSource
    {
        IDictionary<string, string> Properties { get; }
    }
}

namespace Castle.ActiveRecord.Framework.Config
{
    // reads the activerecord section of App.config: each <config><add key value/> is an NHibernate property
    public class ActiveRecordSectionHandler : IConfigurationSectionHandler, IConfigurationSource
    {
        public static IConfigurationSource Instance { get { return (IConfigurationSource)ConfigurationManager.GetSection("activerecord"); } }

        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public object Create(object parent, object configContext, XmlNode section)
        {
            var handler = new ActiveRecordSectionHandler();
            foreach (XmlElement add in section.SelectNodes("config/add"))
                handler.Properties[add.GetAttribute("key")] = add.GetAttribute("value");
            return handler;
        }
    }
}
