/*
 * Maps a single-table inheritance hierarchy with Castle ActiveRecord, where the three classes
 * share one table and the string column "Typ" tells their rows apart. Main loads the
 * configuration, rebuilds the schema, builds two offices holding five clients, and saves only the
 * offices, leaving the clients to the cascade.
 */
using System;
using System.Collections.Generic;

using System.Reflection;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;

namespace Inheritance1Example
{
    /// <summary>
    /// Subclasses give only a DiscriminatorValue and inherit this root's table and discriminator
    /// column.
    /// </summary>
    [ActiveRecord(DiscriminatorColumn = "Typ", DiscriminatorType = "String", DiscriminatorValue = "Firma")]
	public class Firma : ActiveRecordBase
	{ 
		[PrimaryKey]
		public int ID{ get; set; }

	    [Property]
	    public String Nazwa { get; set; }
    }

    [ActiveRecord(DiscriminatorValue = "BiuroRachunkowe")]
    public class BiuroRachunkowe : Firma
	{
        public BiuroRachunkowe()
        {
            // Starting with an empty list lets Main call Add on new objects without a null check.
            L_Klient = new List<Klient>();
        }


        /// <summary>
        /// ColumnKey names the foreign key column on client rows, the same column BelongsTo maps,
        /// and the cascade saves clients along with their office.
        /// </summary>
        [HasMany(typeof(Klient), ColumnKey = "ID_Klient", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan)]
        public IList<Klient> L_Klient { get; set; }
	}

    [ActiveRecord(DiscriminatorValue = "Klient")]
    public class Klient : Firma
	{
	    //mapowanie do innego biura
        [BelongsTo("ID_Klient")]
        public BiuroRachunkowe BiuroRachunkowe { get; set; }
	}



    class Program
{
    static void Main(string[] args)
    {
       


            IConfigurationSource configSource = ActiveRecordSectionHandler.Instance;
            // Initialize scans this assembly for ActiveRecord types, so it must run before any
            // schema call or Save.
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), configSource);

            // Dropping and then creating the schema starts every run from empty tables.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();
            
            
            var biuro1 = new BiuroRachunkowe { Nazwa = "Ksiegowosc1" };
            var biuro2 = new BiuroRachunkowe { Nazwa = "Ksiegowosc2" };
            var klient1 = new Klient { Nazwa = "Klient1" };
            var klient2 = new Klient { Nazwa = "Klient2" };
            var klient3 = new Klient { Nazwa = "Klient3" };
            var klient4 = new Klient { Nazwa = "Klient4" };
            var klient5 = new Klient { Nazwa = "Klient5" };

            biuro1.L_Klient.Add(klient1);
            biuro1.L_Klient.Add(klient2);
            biuro1.L_Klient.Add(klient3);

            biuro2.L_Klient.Add(klient4);
            biuro2.L_Klient.Add(klient5);

            // Clients are never saved directly and reach the database through the cascade on
            // L_Klient.
            biuro1.Save();
            biuro2.Save();

             

        }
}
}
