/*
 * Shows one stored run as a grouped list and lets the user delete or upload it. LoadDataFromDB
 * reads the run, its speed log and its distance marks into a fresh Calc on Pages.nmea and formats
 * the display strings. LoadData then builds the rows from those strings, so it must run after
 * loading for values to show; InitControl calls it while the strings are still empty. Focus
 * installs a delete menu entry. Tapping the upload row turns the speed log and run figures into a
 * form post and shows the reply.
 */
using System;
using System.Text;
using Fluid.Controls;
using Fluid;
using System.Drawing;
using System.Windows.Forms;
using QuarterMile;
using System.Data.SqlServerCe;
using System.IO;
using System.Net;
using Fluid.Classes;
using System.Data;
using System.Diagnostics;
using Microsoft.WindowsMobile.Status;

namespace test
{
    class AuswertungListBox : ListBoxBase
    {
        DoppeltTemplate dtemplate;

        /// <summary>
        /// Holds GroupHeader objects and three-element string rows (key, title, value).
        /// </summary>
        NotifyList liste;
   
        /// <summary>
        /// The rows are built here, once, from whatever strings are set at this moment.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
            EnableDoubleBuffer = true;

            
            ItemHeight = 28;
            dtemplate = new DoppeltTemplate();
            this.Template = dtemplate;
            

            this.SelectedBackColor = Color.White;
            this.SelectedForeColor = Color.Black;
            
            liste = new NotifyList();
            
            
            LoadData();
            EnableInsertDeleteAnimation = false;
            DataSource = liste;
        }
        
        public bool CameFromArchivePage = false;
        /// <summary>
        /// Clears the shared menu each time the page gets focus, so only the delete entry remains;
        /// the back button is set only when the page was opened from the archive.
        /// </summary>
        public override void Focus()
        {
            base.Focus();
            Form1.instance.Menu.MenuItems.Clear();
            MenuItem mi = new MenuItem();
            mi.Text = Language.GetString("Löschen");
            mi.Click += new EventHandler(miDelete_Click);
            Form1.instance.Menu.MenuItems.Add(mi);

            if (CameFromArchivePage)
            {
                FahrzeugBrowser.pages.SetBackButton(Language.GetString("Zurück"), Pages.archivPage);
            }
        }

        /// <summary>
        /// Only asks for confirmation; the delete itself runs in the dialog's result handler.
        /// </summary>
        void miDelete_Click(object sender, EventArgs e)
        {
            MessageDialog mb = MessageDialog.Show(Language.GetString("FahrtLöschen"),
                Language.GetString("Löschen"), 
                Language.GetString("Abbrechen"));
            mb.Result += new EventHandler<DialogEventArgs>(MsgBoxLoeschenClicked);
        }

        /// <summary>
        /// Removes the speed and distance rows that point at the run through fahrtid before the run
        /// row itself, then leaves the page and drops the entry from the archive list. It relies on
        /// dbid having been set by LoadDataFromDB.
        /// </summary>
        void MsgBoxLoeschenClicked(object sender, DialogEventArgs e)
        {
            if (e.Result == DialogResult.OK)
            {
                DataLayer.CreateDateBase();
                SqlCeCommand cmd = new SqlCeCommand("delete from geschwindigkeit where fahrtid = @id", DataLayer.con);
                cmd.Parameters.AddWithValue("@id", dbid);
                cmd.ExecuteNonQuery();

                SqlCeCommand cmd2 = new SqlCeCommand("delete from strecke where fahrtid = @id", DataLayer.con);
                cmd2.Parameters.AddWithValue("@id", dbid);
                cmd2.ExecuteNonQuery();

                // The reused command keeps its @id parameter, so it deletes the same run.
                cmd2.CommandText = "delete from fahrt where id = @id";
                cmd2.ExecuteNonQuery();

                FahrzeugBrowser.pages.GoBack();
                Pages.archivListBox.Delete(dbid);
            }
        }

        /// <summary>
        /// Formatted display values; they stay empty until LoadDataFromDB sets them.
        /// </summary>
        public string b100 = "";
        public string b160 = "";
        public string b200 = "";
        public string b250 = "";
        public string b300 = "";
        public string AchtelMeile = "";
        public string ViertelMeile = "";
        public string TausendMeter = "";
        public string VMAX = "";
        /// <summary>
        /// Id of the loaded run row; 0 until a run is loaded.
        /// </summary>
        public int dbid = 0;

        /// <summary>
        /// Element 0 is the key that OnItemClick compares, element 1 the title and element 2 the
        /// value.
        /// </summary>
        private string[] CreateRow(string id, string Title, string value)
        {
            string[] row = new string[3];
            row[0] = id;
            row[1] = Title;
            row[2] = value;
            
            return row;
        }
        /// <summary>
        /// Replaces Pages.nmea with a new NMEAData and Calc, so data held there before is dropped.
        /// Each column is stored both as a display string and as a raw Calc field, so UploadClicked
        /// can resend a stored run. With no matching row, the display strings keep their earlier
        /// values while the new Calc stays at zero.
        /// </summary>
        public void LoadDataFromDB(int id)
        {
            Pages.nmea = new NMEAData();
            Pages.nmea.calc = new Calc();
            SqlCeCommand cmd = new SqlCeCommand("select * from fahrt where id = @id", DataLayer.con);
            cmd.Parameters.AddWithValue("@id", id);
            SqlCeDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                AchtelMeile = Pages.FormatSec(Convert.ToDouble(rdr["achtelmeilesek"])) + " / " + Pages.FormatKmh(Convert.ToDouble(rdr["achtelmeilekmh"]));
                ViertelMeile = Pages.FormatSec(Convert.ToDouble(rdr["viertelmeilesek"])) + " / " + Pages.FormatKmh(Convert.ToDouble(rdr["viertelmeilekmh"]));
                TausendMeter = Pages.FormatSec(Convert.ToDouble(rdr["einkmsek"])) + " / " + Pages.FormatKmh(Convert.ToDouble(rdr["einkmkmh"]));
                VMAX = Pages.FormatKmh(Convert.ToDouble(rdr["vmax"]));

                b100 = Pages.FormatSec(Convert.ToDouble(rdr["kmh100"]));
                b160 = Pages.FormatSec(Convert.ToDouble(rdr["kmh160"]));
                b200 = Pages.FormatSec(Convert.ToDouble(rdr["kmh200"]));
                b250 = Pages.FormatSec(Convert.ToDouble(rdr["kmh250"]));
                b300 = Pages.FormatSec(Convert.ToDouble(rdr["kmh300"]));

                Pages.nmea.calc.kmh100 = Convert.ToDouble(rdr["kmh100"]);
                Pages.nmea.calc.kmh160 = Convert.ToDouble(rdr["kmh160"]);
                Pages.nmea.calc.kmh200 = Convert.ToDouble(rdr["kmh200"]);
                Pages.nmea.calc.kmh250 = Convert.ToDouble(rdr["kmh250"]);
                Pages.nmea.calc.kmh300 = Convert.ToDouble(rdr["kmh300"]);

                // The stored mean goes into hdopsum with a count of 1, so the sum divided by the
                // count in UploadClicked gives the mean back. Read errors here are ignored.
                if (rdr["ddop"] != DBNull.Value)
                {
                    try
                    {
                        Pages.nmea.calc.hdopmax = Convert.ToDouble(rdr["maxdop"]);
                        Pages.nmea.calc.hdopsum = Convert.ToDouble(rdr["ddop"]);
                        Pages.nmea.calc.hdopcount = 1;
                    }
                    catch (Exception)
                    {
                    }
                }
                Pages.nmea.calc.achtelmeile = Convert.ToDouble(rdr["achtelmeilesek"]);
                Pages.nmea.calc.viertelmeile = Convert.ToDouble(rdr["viertelmeilesek"]);
                Pages.nmea.calc.einkm = Convert.ToDouble(rdr["einkmsek"]);
                Pages.nmea.calc.achtelmeile_kmh = Convert.ToDouble(rdr["achtelmeilekmh"]);
                Pages.nmea.calc.viertelmeile_kmh = Convert.ToDouble(rdr["viertelmeilekmh"]);
                Pages.nmea.calc.einkm_kmh = Convert.ToDouble(rdr["einkmkmh"]);
                Pages.nmea.calc.VMAX = Convert.ToDouble(rdr["vmax"]);
                // A direct cast, so Datum must hold a DateTime.
                Pages.nmea.calc.StartDatum = (DateTime)rdr["Datum"];
            }
            rdr.Dispose();
            cmd.Dispose();

            // Appends the stored rows to the tables created by Calc's constructor.
            SqlCeCommand cmd2 = new SqlCeCommand("select TickCount, kmh from geschwindigkeit where fahrtid = @id", DataLayer.con);
            cmd2.Parameters.AddWithValue("@id", id);
            SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd2);
            adapter.Fill(Pages.nmea.calc.dtGeschwindigkeit);
            
            SqlCeCommand cmd3 = new SqlCeCommand("select tickcount, distance from strecke where fahrtid = @id", DataLayer.con);
            cmd3.Parameters.AddWithValue("@id", id);
            SqlCeDataAdapter adapter2 = new SqlCeDataAdapter(cmd3);
            adapter2.Fill(Pages.nmea.calc.dtStrecke);

            dbid = id;
        }
        
        #region LoadData
        /// <summary>
        /// Clears and rebuilds every row. The upload row's key is the localized "Upload" string,
        /// which is what OnItemClick compares.
        /// </summary>
        public void LoadData()
        {
            liste.Clear();
            liste.Add(new GroupHeader(Language.GetString("Online")));
            liste.Add(this.CreateRow(Language.GetString("Upload"), Language.GetString("Upload"), ""));
            liste.Add(new GroupHeader(Language.GetString("Strecke")));
            liste.Add(this.CreateRow("AchtelMeile", Language.GetString("8Meile"), AchtelMeile));
            // When this check fails, every value except the eighth mile is replaced by a localized
            // placeholder.
            if (DeviceID.DeviceID.AktiviertCached())
            {
                liste.Add(this.CreateRow("ViertelMeile", Language.GetString("4Meile"), ViertelMeile));
                liste.Add(this.CreateRow("TausendMeter",Language.GetString("1000Meter"), TausendMeter));
                liste.Add(new GroupHeader(Language.GetString("Beschleunigung")));
                liste.Add(this.CreateRow("b100", Language.GetString("100kmh"), b100));
                liste.Add(this.CreateRow("b160", Language.GetString("160kmh"), b160));
                liste.Add(this.CreateRow("b200", Language.GetString("200kmh"), b200));
                liste.Add(this.CreateRow("b250", Language.GetString("250kmh"), b250));
                liste.Add(this.CreateRow("b300", Language.GetString("300kmh"), b300));
                liste.Add(new GroupHeader(Language.GetString("Sonstiges")));
                liste.Add(this.CreateRow("VMax", Language.GetString("VMax"), VMAX));
            }
            else
            {
                liste.Add(this.CreateRow("ViertelMeile", Language.GetString("4Meile"), Language.GetString("Demoversion!")));
                liste.Add(this.CreateRow("TausendMeter", Language.GetString("1000Meter"), Language.GetString("Demoversion!")));
                liste.Add(new GroupHeader(Language.GetString("Beschleunigung")));
                liste.Add(this.CreateRow("b100", Language.GetString("100kmh"), Language.GetString("Demoversion!")));
                liste.Add(this.CreateRow("b160", Language.GetString("160kmh"), Language.GetString("Demoversion!")));
                liste.Add(this.CreateRow("b200", Language.GetString("200kmh"), Language.GetString("Demoversion!")));
                liste.Add(this.CreateRow("b250", Language.GetString("250kmh"), Language.GetString("Demoversion!")));
                liste.Add(this.CreateRow("b300", Language.GetString("300kmh"), Language.GetString("Demoversion!")));
                liste.Add(new GroupHeader(Language.GetString("Sonstiges")));
                liste.Add(this.CreateRow("VMax", Language.GetString("VMax"), Language.GetString("Demoversion!")));
            }
        }
        #endregion

        /// <summary>
        /// Sends data as an ASCII form body and returns the response text. On any exception it
        /// returns the exception message instead, so callers can only tell an error from a reply by
        /// its content.
        /// </summary>
        public static string Post(string url, string data)
        {
            string responseContent = null;
            try
            {

                //Create the post properties
                byte[] postBytes = Encoding.ASCII.GetBytes(data);
                HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                httpRequest.ContentLength = postBytes.Length;

                //Write the post data!
                Stream RequestStream = httpRequest.GetRequestStream();
                RequestStream.Write(postBytes, 0, postBytes.Length);
                RequestStream.Close();

                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                Console.WriteLine(httpResponse.StatusCode);
                Console.WriteLine(httpResponse.Server);
                Stream responseStream = httpResponse.GetResponseStream();
                StreamReader responseReader = new StreamReader(responseStream);
                responseContent = responseReader.ReadToEnd();
                httpResponse.Close();
            }
            catch (Exception e)
            {
                responseContent = e.Message;
                Debug.WriteLine(e.Message);
            }

            return responseContent;
        }
        /// <summary>
        /// Formats numbers with a '.' decimal separator whatever the device culture.
        /// </summary>
        System.Globalization.CultureInfo CI = new System.Globalization.CultureInfo("en-US", false);
        /// <summary>
        /// Group headers are not string arrays, so the cast gives null and they skip the upload
        /// check. Every click still selects the item and navigates forward.
        /// </summary>
        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);

            string[] row = liste[index] as String[];
            if (row != null)
            {
                if (row[0] == Language.GetString("Upload"))
                {
                    UploadClicked();
                }
            }
            
            this.SelectedItemIndex = index;
            this.NavigateForward();
        }

        /// <summary>
        /// Nothing is sent when the speed log is empty. Rows are sorted by tick, and each time is
        /// sent relative to the earliest one, which for a run recorded by Calc is the synthetic 0
        /// km/h row.
        /// </summary>
        private void UploadClicked()
        {
            if (Pages.nmea.calc.dtGeschwindigkeit.Rows.Count == 0)
                return;

            Cursor.Current = Cursors.WaitCursor;
            uint deviceid = DeviceID.DeviceID.GetDeviceIdSmall();

            Debug.WriteLine("Upload");

            DataView dv = new DataView(Pages.nmea.calc.dtGeschwindigkeit);
		

            dv.Sort = "Tickcount";

            int start = (int)dv[0]["TickCount"];

            // Samples are joined by '!' and each is "ms-kmh" with two decimals, for example
            // 0-0.00!500-6.20.
            StringBuilder sb = new StringBuilder();
            bool ersterdatensatz = true;
            foreach (DataRowView dr in dv)
            {
                int time = ((int)dr["TickCount"]) - start;
                double kmh = (double)dr["kmh"];
                
                if (ersterdatensatz)
                    ersterdatensatz = false;
                else
                    sb.Append("!");

                sb.Append(time);
                sb.Append("-");
                sb.Append(kmh.ToString("0.00", CI));

            }

            
            // Every value is escaped before it is appended. Vehicle fields come from the detail
            // page's fd, and the DOP fields are sent only when at least one reading exists.
            string data = "geschwindigkeit=" + Uri.EscapeDataString(sb.ToString());
            data += "&deviceid=" + Uri.EscapeDataString(deviceid.ToString());
            data += "&CarCreateTime=" + Uri.EscapeDataString(Pages.detailListBox.fd.CreateTime);
            data += "&Besitzername=" + Uri.EscapeDataString(Pages.detailListBox.fd.Name);
            data += "&Ort=" + Uri.EscapeDataString(Pages.detailListBox.fd.Ort);
            data += "&PLZ=" + Uri.EscapeDataString(Pages.detailListBox.fd.PLZ);
            data += "&Hersteller=" + Uri.EscapeDataString(Pages.detailListBox.fd.Marke);
            data += "&Typ=" + Uri.EscapeDataString(Pages.detailListBox.fd.Typ);
            data += "&PS=" + Uri.EscapeDataString(Pages.detailListBox.fd.PS);
            data += "&StartDatum=" + Uri.EscapeDataString(Pages.nmea.calc.StartDatum.ToString("yyyyMMddHHmmss"));
            
            data += "&g100=" + Uri.EscapeDataString(Pages.nmea.calc.kmh100.ToString(CI));
            data += "&g160=" + Uri.EscapeDataString(Pages.nmea.calc.kmh160.ToString(CI));
            data += "&g200=" + Uri.EscapeDataString(Pages.nmea.calc.kmh200.ToString(CI));
            data += "&g250=" + Uri.EscapeDataString(Pages.nmea.calc.kmh250.ToString(CI));
            data += "&g300=" + Uri.EscapeDataString(Pages.nmea.calc.kmh300.ToString(CI));
            if (Pages.nmea.calc.hdopcount > 0)
            {
                double durchschnitt = Pages.nmea.calc.hdopsum / Pages.nmea.calc.hdopcount;
                data += "&maxdop=" + Uri.EscapeDataString(Pages.nmea.calc.hdopmax.ToString(CI));
                data += "&ddop=" + Uri.EscapeDataString(durchschnitt.ToString(CI));
            }
            data += "&achtelmeile=" + Uri.EscapeDataString(Pages.nmea.calc.achtelmeile.ToString(CI));
            data += "&viertelmeile=" + Uri.EscapeDataString(Pages.nmea.calc.viertelmeile.ToString(CI));
            data += "&einkm=" + Uri.EscapeDataString(Pages.nmea.calc.einkm.ToString(CI));
            data += "&achtelmeile_kmh=" + Uri.EscapeDataString(Pages.nmea.calc.achtelmeile_kmh.ToString(CI));
            data += "&viertelmeile_kmh=" + Uri.EscapeDataString(Pages.nmea.calc.viertelmeile_kmh.ToString(CI));
            data += "&einkm_kmh=" + Uri.EscapeDataString(Pages.nmea.calc.einkm_kmh.ToString(CI));
            data += "&VMAX=" + Uri.EscapeDataString(Pages.nmea.calc.VMAX.ToString(CI));
            data += "&email=" + Uri.EscapeDataString(Config.instance.emailadresse);
            data += "&version=" + Uri.EscapeDataString(Form1.version);
            data += "&owner=" + Uri.EscapeDataString(SystemState.OwnerName);
            data += "&devicename=" + Uri.EscapeDataString(System.Net.Dns.GetHostName());

            // OEM information is optional; if it fails, the field is left out.
            try
            {
                data += "&oem=" + Uri.EscapeDataString(DeviceID.DeviceID.GetOemInfo());
            }
            catch (Exception)
            {
            }
            data += "&language=" + Uri.EscapeDataString(Program.devicelanguage);

            string responseString = Post("http://www.results-server.example/add.php", data);

            // Two known replies are swapped for localized texts; any other reply, including an
            // exception message from Post, is shown as it is.
            if (responseString == "Upload erfolgreich")
                responseString = Language.GetString("Upload erfolgreich");
            else if (responseString == "Fahrt wurde schon upgeloaded!!!")
                responseString = Language.GetString("FahrtWurdeSchonUpgeloaded");

	    MessageDialog.Show(responseString, Language.GetString("OK"), "");
            // The wait cursor set above is reset only after the reply dialog opens.
            Cursor.Current = Cursors.Default;
        }

    }
}
