/*
 * Wraps the app's SQL Server Compact database behind one shared static connection, which
 * ConnectDatabase creates and opens lazily. CreateDateBase creates the database file and the four
 * tables if they are missing, and adds the later ddop and maxdop columns to fahrt. SaveFahrt
 * stores one run and then its speed and distance samples under the new run id. If ExecuteNonQuery
 * fails, it drops the shared connection, so the next ConnectDatabase call builds a fresh one.
 */
using System;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Microsoft.Win32;
using Fluid.Controls;
using System.IO;

namespace test
{
	class DataLayer
	{
        public static bool SqlServerInstalled()
        {
            // Reports true only when this registry key exists and its InstallDir value is
            // non-empty.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server Compact Edition\v3.5");
            if(regKey != null)
            {
                string dllPath = regKey.GetValue("InstallDir").ToString();

                if (dllPath.Length > 0)
                    return true;
            }
            return false;
        }

        static void ConnectDatabase()
        {
            // Reuses the single static connection. It is only created here, and it is reopened
            // whenever its state is not Open.
            if (con == null)
                con = new SqlCeConnection(connectionstring);

            if (con.State != ConnectionState.Open)
                con.Open();
        }

        static bool TableExists(string table)
        {
            ConnectDatabase();
            SqlCeCommand c = new SqlCeCommand("select TABLE_NAME from INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @table", con);
            c.Parameters.Add("@table", table);
            using (SqlCeDataReader r = c.ExecuteReader())
            {
                // Any returned row means the name exists. The reader is disposed before returning.
                if (r.Read())
                {
                    return true;
                }
            }

            return false;
        }

        static bool SpalteExists(string table, string spalte)
        {
            ConnectDatabase();
            SqlCeCommand c = new SqlCeCommand("select Column_name from INFORMATION_SCHEMA.Columns WHERE TABLE_NAME = @table and Column_name = @spalte", con);
            c.Parameters.Add("@table", table);
            c.Parameters.Add("@spalte", spalte);
            using (SqlCeDataReader r = c.ExecuteReader())
            {
                if (r.Read())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This static initializer reads databasename, and so Form1.StartFolder, when DataLayer is
        /// first used. StartFolder must already be set by then, because the string is never
        /// recomputed.
        /// </summary>
        public static string connectionstring = @"data source=""" + DataLayer.databasename + "\"";

        public static string databasename
        {
            get
            {
                return Path.Combine(Form1.StartFolder, "DragRacing.sdf");
            }
        }

        public static SqlCeConnection con = null;

        public static int ExecuteNonQuery(string sql)
        {
            // Returns the affected-row count, or -1 when any exception occurred.
            int res = -1;
            try
            {
                ConnectDatabase();

                SqlCeCommand c = new SqlCeCommand(sql, con);
                res = c.ExecuteNonQuery();
                c.Dispose();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                // Disposing and nulling the shared connection after a failure makes
                // ConnectDatabase create a new one on the next call.
                if (con != null)
                {
                    con.Dispose();
                    con = null;
                }
            }
            return res;
        }

        public static void CreateDateBase()
        {
            if (!File.Exists(databasename))
            {
                SqlCeEngine engine = new SqlCeEngine(connectionstring);
                engine.CreateDatabase();
            }
            // All four tables are created together, keyed only on whether fahrzeug exists.
            if (!TableExists("fahrzeug"))
            {
                ExecuteNonQuery("create table fahrzeug (id INT IDENTITY(1,1)Primary Key NOT NULL, Name nvarchar(80), Ort nvarchar(40), PLZ nvarchar(80), Marke nvarchar(80), Typ nvarchar(80), PS int, CreateTime nvarchar(20))");
                ExecuteNonQuery("create table fahrt (id int identity(1,1)Primary key not null, Datum datetime not null, fahrzeugid int, achtelmeilesek float, achtelmeilekmh float, viertelmeilesek float, viertelmeilekmh float, einkmsek float, einkmkmh float, vmax float, kmh100 float, kmh160 float, kmh200 float, kmh250 float, kmh300 float)");
                ExecuteNonQuery("create table geschwindigkeit (id int identity(1,1)primary key not null, fahrtid int not null, tickcount int not null, kmh float not null)");
                ExecuteNonQuery("create table strecke (id int identity(1,1)primary key not null, fahrtid int not null, tickcount int not null, distance float not null)");
            }
            // Runs after table creation, so a brand-new database also gets the two extra columns.
            // An older database whose fahrt table lacks ddop gets both ddop and maxdop added.
            if (!SpalteExists("fahrt", "ddop"))
            {
                ExecuteNonQuery("alter table fahrt add ddop float NULL");
                ExecuteNonQuery("alter table fahrt add maxdop float NULL");
            }
        }

        public static int SaveFahrt(QuarterMile.Calc calc, int fahrzeugid)
        {
            // A run with neither an eighth-mile time nor a 0-100 time is not saved. The user sees
            // the NoSave message, and 0 is returned instead of a run id.
            if (calc.achtelmeile == 0 && calc.kmh100 == 0)
            {
                MessageDialog.Show(Language.GetString("NoSave"), "OK", "");
                return 0;
            }
            Debug.WriteLine("Fahrt wird gespeichert. Fahrzeugid: " + fahrzeugid.ToString());
            ConnectDatabase();
            SqlCeCommand c = new SqlCeCommand(
              "insert into fahrt(Datum, fahrzeugid, achtelmeilesek, achtelmeilekmh, viertelmeilesek, viertelmeilekmh, einkmsek, einkmkmh, vmax, kmh100 , kmh160 , kmh200 , kmh250 , kmh300 , ddop, maxdop) values (@Datum, @fahrzeugid, @achtelmeilesek, @achtelmeilekmh, @viertelmeilesek, @viertelmeilekmh, @einkmsek, @einkmkmh, @vmax, @kmh100 , @kmh160 , @kmh200 , @kmh250 , @kmh300, @ddop, @maxdop )",
            con);
            c.Parameters.Add("@datum", calc.StartDatum);
            c.Parameters.Add("@fahrzeugid", fahrzeugid);
            c.Parameters.Add("@achtelmeilesek", calc.achtelmeile);
            c.Parameters.Add("@achtelmeilekmh", calc.achtelmeile_kmh);
            c.Parameters.Add("@viertelmeilesek", calc.viertelmeile);
            c.Parameters.Add("@viertelmeilekmh", calc.viertelmeile_kmh);
            c.Parameters.Add("@einkmsek", calc.einkm);
            c.Parameters.Add("@einkmkmh", calc.einkm_kmh);
            c.Parameters.Add("@vmax", calc.VMAX);
            c.Parameters.Add("@kmh100", calc.kmh100);
            c.Parameters.Add("@kmh160", calc.kmh160);
            c.Parameters.Add("@kmh200", calc.kmh200);
            c.Parameters.Add("@kmh250", calc.kmh250);
            c.Parameters.Add("@kmh300", calc.kmh300);
            double ddop = 0;
            // Average DOP of the run, for example hdopsum 12 and hdopcount 4 give 3. With no
            // samples it stays 0, which also avoids dividing by zero.
            if (calc.hdopcount > 0)
                ddop = calc.hdopsum / calc.hdopcount;
            c.Parameters.Add("@ddop", ddop);
            c.Parameters.Add("@maxdop", calc.hdopmax);

            c.ExecuteNonQuery();
            c.Dispose();
            // @@identity is read on the same connection right after the fahrt insert. This must
            // happen before the sample inserts below, which also create identity values.
            c = new SqlCeCommand("select @@identity", con);
            Int32 fahrtid = Convert.ToInt32(c.ExecuteScalar());
            c.Dispose();
            Debug.WriteLine( "fahrtid = " + fahrtid.ToString());

            // One insert per sample row, each tagged with the run id just read.
            foreach (DataRow dr in calc.dtGeschwindigkeit.Rows)
            {
                c = new SqlCeCommand("insert into geschwindigkeit (fahrtid, tickcount, kmh) values (@fahrtid, @tickcount, @kmh)", con);
                c.Parameters.Add("@fahrtid", fahrtid);
                c.Parameters.Add("@tickcount", dr["tickcount"]);
                c.Parameters.Add("@kmh", dr["kmh"]);
                c.ExecuteNonQuery();
                c.Dispose();
            }

            foreach (DataRow dr in calc.dtStrecke.Rows)
            {
                c = new SqlCeCommand("insert into strecke (fahrtid, tickcount, distance) values (@fahrtid, @tickcount, @distance)", con);
                c.Parameters.Add("@fahrtid", fahrtid);
                c.Parameters.Add("@tickcount", dr["tickcount"]);
                c.Parameters.Add("@distance", dr["distance"]);
                c.ExecuteNonQuery();
                c.Dispose();
            }


            return fahrtid;
        }

	}
}
