using System;
using System.Collections.Generic;

using System.Reflection;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;

namespace Inheritance1Example
{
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
            L_Klient = new List<Klient>();
        }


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
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), configSource);

            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();
            
            
            var bDl = new BiuroRachunkowe { Nazwa = "Ksiegowosc1" };
            var bB1 = new BiuroRachunkowe { Nazwa = "Ksiegowosc2" };
            var kOB = new Klient { Nazwa = "Klient1" };
            var tM1 = new Klient { Nazwa = "Klient2" };
            var kO1 = new Klient { Nazwa = "Klient3" };
            var kM = new Klient { Nazwa = "Klient4" };
            var kB1 = new Klient { Nazwa = "Klient5" };

            bDl.L_Klient.Add(kOB);
            bDl.L_Klient.Add(tM1);
            bDl.L_Klient.Add(kO1);

            bB1.L_Klient.Add(kM);
            bB1.L_Klient.Add(kB1);

            bDl.Save();
            bB1.Save();

             

        }
}
}
