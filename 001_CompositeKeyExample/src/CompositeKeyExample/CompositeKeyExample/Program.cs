/*
 * Sets up ActiveRecord from the application's configuration section for the mapped types in this
 * assembly, rebuilds the schema and saves one Osoba keyed by a UserKey pair. UserKey overrides
 * Equals and GetHashCode so that two key objects with the same OrgID and UserID count as one
 * identity.
 */
using System;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using System.Reflection;


namespace CompositeKeyExample
{
    class Program
    {
        static void Main(string[] args)
        {
            var config = ActiveRecordSectionHandler.Instance;
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), config);
            // Dropping before creating means each run starts from freshly built tables.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();

            (new Osoba() { ID = new UserKey() { OrgID = 1, UserID = 1 }, Imie = "Jan", Nazwisko = "Kowalski" }).Create();
        }
    }

    [Serializable]
    public class UserKey 
    {
        private int orgID, userID;

        [KeyProperty()]
        public int OrgID
        {
            get { return orgID; }
            set { orgID = value; }
        }

        [KeyProperty()]
        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public override int GetHashCode()
        {
            // Equal keys always get equal hashes, but swapped pairs collide: (1,2) and (2,1) both
            // give 3.
            return orgID ^ userID;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            UserKey userKey = obj as UserKey;
            
            if (userKey == null)
                return false;

            if (OrgID != userKey.OrgID || UserID != userKey.UserID)
                return false;

            return true;
        }
    }
}
