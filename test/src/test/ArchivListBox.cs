/*
 * Fills a NotifyList, bound as the list's DataSource, with the chosen vehicle's runs from the
 * fahrt table through DataLayer.con. Focus reloads it for Pages.detailListBox.DBfahrzeugid, and
 * OnItemClick passes a row's id to Pages.auswertungListBox before switching pages. Each row keeps
 * the run id as text in its first cell, which Delete and OnItemClick read back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Fluid.Controls;

namespace test
{
    /// <summary>
    /// The stored runs of the vehicle on the detail page, newest first, each with its date and
    /// eighth-mile time. A tap opens the run in the results page.
    /// </summary>
    class ArchivListBox : ListBoxBase
    {
        /// <summary>
        /// Created in InitControl, and LoadData, Delete and OnItemClick all use it, so InitControl
        /// must run before any of them.
        /// </summary>
        private NotifyList liste;

        protected override void InitControl()
        {
            base.InitControl();
            liste = new NotifyList();
            Template = new DoppeltTemplate();
            ItemHeight = Template.Height;
            EnableInsertDeleteAnimation = true;
            DataSource = liste;
        }

        /// <summary>Rows are string[] { fahrt.id, date, eighth mile }.</summary>
        public void LoadData(int fahrzeugid)
        {
            // Cleared first, so a reload replaces the rows instead of adding to them.
            liste.Clear();
            DataLayer.CreateDateBase();
            SqlCeCommand c = new SqlCeCommand("select id, Datum, achtelmeilesek from fahrt where fahrzeugid = @fahrzeugid order by Datum desc", DataLayer.con);
            c.Parameters.Add("@fahrzeugid", fahrzeugid);
            using (SqlCeDataReader r = c.ExecuteReader())
            {
                while (r.Read())
                {
                    // Datum must hold a DateTime or the cast throws. "g" gives the short date and
                    // time in the current culture.
                    liste.Add(new string[] { r["id"].ToString(),
                        ((DateTime)r["Datum"]).ToString("g"),
                        Pages.FormatSec(Convert.ToDouble(r["achtelmeilesek"])) });
                }
            }
        }

        /// <summary>Removes the row of a deleted run.</summary>
        public void Delete(int fahrtId)
        {
            for (int i = 0; i < liste.Count; i++)
            {
                // Compared as text because rows store the id's string form. Only the first match
                // is removed, and an id not in the list leaves it unchanged.
                if (((string[])liste[i])[0] == fahrtId.ToString())
                {
                    liste.RemoveAt(i);
                    return;
                }
            }
        }

        public override void Focus()
        {
            base.Focus();
            Form1.HideMenu();
            // Reloaded on every focus, so runs added or deleted in the meantime show up.
            LoadData(Pages.detailListBox.DBfahrzeugid);
            FahrzeugBrowser.pages.SetBackButton(Language.GetString("Zurück"), Pages.detailPage);
        }

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            string[] row = liste[index] as string[];
            if (row == null)
                return;
            Pages.auswertungListBox.LoadDataFromDB(int.Parse(row[0]));
            Pages.auswertungListBox.CameFromArchivePage = true;
            Pages.auswertungListBox.LoadData();
            FahrzeugBrowser.pages.Switch(Pages.auswertungPage, Transition.SlideLeft);
        }
    }
}
