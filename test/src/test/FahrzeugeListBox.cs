/*
 * Lists the stored vehicles as "Marke Typ" rows, sorted by brand and then type. A "new vehicle"
 * entry comes first and a group header second. dbkey maps a list index to the fahrzeug id, and
 * only vehicle rows have an entry. Clicking a row selects it and raises FahrzeugSelected, and
 * handlers read the choice through GetSelectedDBFahrzeugId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fluid.Controls;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Diagnostics;

namespace test
{
    class FahrzeugeListBox : ListBoxBase
    {
        private NotifyList liste;

        /// <summary>
        /// Keys are list indexes and values are database ids. The first vehicle from the query sits
        /// at index 2, after the two fixed rows.
        /// </summary>
        public Dictionary<int, int> dbkey = new Dictionary<int, int>();
        
        protected override void InitControl()
	    {
		    base.InitControl();
            liste = new NotifyList();
            Template = new NextTemplate();
            ItemHeight = Template.Height;
            LoadData();
            EnableInsertDeleteAnimation = true;
            DataSource = liste;
	    }
       
        /// <summary>
        /// Uses DataLayer.con directly without calling ConnectDatabase, so the connection must
        /// already be open.
        /// </summary>
        public void LoadData()
        {
            dbkey.Clear();            
            liste.Clear();
            liste.Insert(0, Language.GetString("Neues Fahrzeug"));
            liste.Insert(1, new GroupHeader());

            SqlCeCommand c = new SqlCeCommand("Select ID,Marke, Typ from fahrzeug order by Marke, Typ", DataLayer.con);
            SqlCeDataReader r = c.ExecuteReader();
            while(r.Read())
            {
                // The count is taken before Add, so it equals the new row's index.
                int i = liste.Count;
                liste.Add(r["Marke"].ToString() + " " + r["Typ"].ToString());
                dbkey[i] = int.Parse(r["ID"].ToString());
                
            }
            r.Dispose();
            c.Dispose();


        }

        /// <summary>
        /// Rewrites the text of each row mapped to this id. An id that is not in dbkey changes
        /// nothing, so a new vehicle needs LoadData instead.
        /// </summary>
        public void UpdateData(int id)
        { 
            SqlCeCommand c = new SqlCeCommand("Select ID,Marke, Typ from fahrzeug where id=@id", DataLayer.con);
            c.Parameters.Add("@id", id);
            SqlCeDataReader r = c.ExecuteReader();
            while (r.Read())
            {
                int index = -1;
                foreach(KeyValuePair<int,int> kv in dbkey)
                {
                    if (kv.Value == id)
                    {
                        index = kv.Key;
                        liste[index] = r["Marke"].ToString() + " " + r["Typ"].ToString(); 
                    }
                }
            }
            r.Dispose();
            c.Dispose();
        }

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);

            // Selecting before raising the event lets handlers read the clicked row through
            // SelectedItemIndex.
            this.SelectedItemIndex = index;
            NavigateForward();
        }
        
        public int GetSelectedDBFahrzeugId()
        {
            // Rows without a database id, such as the new-vehicle entry and the header, return 0.
            if(!dbkey.ContainsKey(SelectedItemIndex))
                return 0;
            return dbkey[SelectedItemIndex];
        }
	
	    public bool NavigateForward()
        {
            Debug.WriteLine("Fahrzeug:SelectedItemIndex" + SelectedItemIndex.ToString());

            if (FahrzeugSelected != null)
                FahrzeugSelected(this, EventArgs.Empty);
            return true;
        }

        public event EventHandler FahrzeugSelected;
    }
}
